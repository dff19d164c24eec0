// Stand-in for EZ GUI's sprite base (SpriteRoot) and SimpleSprite: a sized, tinted, textured quad that can hide.
// No mesh is built here; size, frame and colour are kept for the game to read.
using UnityEngine;

public class SpriteRoot : MonoBehaviour
{
	public float width;
	public float height;
	public Color color = Color.white;
	public Vector2 pixelDimensions;
	public Vector2 lowerLeftPixel;

	protected bool hidden;

	protected virtual void Awake() { }

	public virtual void Start() { }

	protected virtual void OnDisable() { }

	public virtual void Hide(bool tf)
	{
		hidden = tf;
		if (renderer != null)
		{
			renderer.enabled = !tf;
		}
	}

	public bool IsHidden()
	{
		return hidden;
	}

	public virtual void SetColor(Color c)
	{
		color = c;
	}

	public Color Color
	{
		get { return color; }
		set { SetColor(value); }
	}

	public virtual void SetSize(float w, float h)
	{
		width = w;
		height = h;
	}

	/// <summary>Sizes the quad from width/height; with no size set, from the pixel frame.</summary>
	public virtual void CalcSize()
	{
		if (width == 0f && height == 0f)
		{
			width = pixelDimensions.x;
			height = pixelDimensions.y;
		}
	}

	public void SetPixelDimensions(int w, int h)
	{
		pixelDimensions = new Vector2(w, h);
	}

	public void SetPixelDimensions(Vector2 size)
	{
		pixelDimensions = size;
	}

	public void SetLowerLeftPixel(Vector2 lowerLeft)
	{
		lowerLeftPixel = lowerLeft;
	}

	public void SetLowerLeftPixel(int x, int y)
	{
		lowerLeftPixel = new Vector2(x, y);
	}

	public void SetTexture(Texture2D tex)
	{
		if (renderer != null && tex != null)
		{
			renderer.material.mainTexture = tex;
		}
	}

	public void SetMaterial(Material mat)
	{
		if (renderer != null)
		{
			renderer.material = mat;
		}
	}

	/// <summary>Maps the pixel frame onto the texture; there is no mesh to take the UVs here.</summary>
	public void UpdateUVs() { }

	/// <summary>Fits the sprite to the UI camera's pixel size; no camera draws it here.</summary>
	public void UpdateCamera() { }
}

public class SimpleSprite : SpriteRoot
{
}

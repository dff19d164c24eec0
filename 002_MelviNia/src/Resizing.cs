/*
 * Works out a UI scale factor from the screen size each frame and, when it changes, applies it to
 * the match GUI camera's orthographic size. On iPhone the scale is pinned to 1. Elsewhere it is
 * derived from how the screen compares with 1024x768 while Resize is on, and is 1 otherwise. It
 * also shows the current resolution in a text label on non-production domains, and exposes the
 * instance that woke most recently through Instance.
 */
using UnityEngine;
using MelviNia;

public class Resizing : MonoBehaviour
{
	public GameObject ResolutionLabel;
	private static Resizing instance;
	public bool EditorResizeOverride = false;
	public bool Resize = false;
	public bool ShowResolution = true;
	public float scaleX = 1.0f;
	public float scaleY = 1.0f;
	public float ScaleSize = 1.0f;
	float prevScaleSize = 1;
	
	public static Resizing Instance { get { return instance; } }
	void Awake ()
	{
		instance = this;	
    // Builds always resize, while in the editor Update makes Resize follow EditorResizeOverride.
    if (!Application.isEditor)
      Resize = true;
	}
	
	void Start()
	{
		// Zero counts as never applied, so the first frame applies ScaleSize without waiting for a
		// mouse release.
		prevScaleSize = 0;
	}
	
	void Update ()
	{
		if(Resize != EditorResizeOverride && Application.isEditor)
		{
			Resize = EditorResizeOverride;	
		}
		if(ShowResolution && GlobalParams.Instance.DomainPath != "http://www.production.example/")
		{
			ResolutionLabel.GetComponent(typeof(GUIText)).guiText.text = "Current Resolution:" 
				+ "\nWidth: " + Screen.width
				+ "\nHeight: " + Screen.height
          + "\nAspect Ratio: " + (float)Screen.width / (float)Screen.height;
		}
		else
		{
			ResolutionLabel.GetComponent(typeof(GUIText)).guiText.text = string.Empty;	
		}
		
		// After the first application, a changed ScaleSize is applied only on the frame the left
		// mouse button is released. ScaleSize is computed further down, so a new value takes
		// effect on the next frame.
		if(Helpers.IsInMainMenu && prevScaleSize != ScaleSize && (Input.GetMouseButtonUp(0) ||prevScaleSize == 0))
		{
			prevScaleSize = ScaleSize;
		}
		else if(MatchGameManager.Instance != null && prevScaleSize != ScaleSize && (Input.GetMouseButtonUp(0) ||prevScaleSize == 0))
		{
			// The camera size grows as ScaleSize shrinks. For example, ScaleSize 0.8 gives 100 *
			// 1.2 = 120.
			MatchGameManager.Instance.GuiManager.GuiCamera.orthographicSize = 100 * (1+(1-ScaleSize));
			prevScaleSize = ScaleSize;
		}
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			if(Resize)
			{
				Resize = false;
			}
			ScaleSize = 1.0f;
			prevScaleSize = 1.0f;
		}
		else
		{
			if(Resize)
			{
				if(Screen.width > 1024 && Screen.height > 768)
				{
					// Screens larger than 1024x768 in both directions scale by height alone. For
					// example, 1920x1080 gives 768/1080, about 0.711.
					ScaleSize =  768/(float)Screen.height;
				}
				else
				{
					scaleX = Mathf.Clamp(Screen.width/1024.0f, 0f, 1f);
					scaleY = Mathf.Clamp(Screen.height/768.0f, 0f, 1f);
					
					if(scaleX < scaleY)
  					{
						ScaleSize = 768/(float)Screen.height - (1-Screen.width/1024.0f);
					}
					else
					{
						ScaleSize =(float) Screen.height/768.0f;
					}
					if(Screen.width < 1024 && Screen.height < 768)
					{
						ScaleSize = scaleX;
					}
					
					if(scaleX < ScaleSize)
					{
						ScaleSize = scaleX;
					}
					if(scaleY < ScaleSize)
					{
						ScaleSize = scaleY;
					}
					if(Screen.width < 1024 && Screen.height > 768)
					{
						// For narrow but tall screens this overrides the earlier results. For
						// example, at 800x900 it gives 1 - 1.28 + 0.853, about 0.573, which the
						// clamps below leave unchanged because scaleX is 0.781 and scaleY is 1.
						ScaleSize = 1f - 1024/(float)Screen.width + 768 /(float)Screen.height;
					}
					if(Screen.width < 1024 && Screen.height < 768)
					{
						ScaleSize = 1f - 1024/(float)Screen.width + 768 /(float)Screen.height;
					}
					if(scaleX < ScaleSize)
					{
						ScaleSize = scaleX;
					}
					if(scaleY < ScaleSize)
					{
						ScaleSize = scaleY;
					}
				}
			}
			else
			{
				ScaleSize = 1f;
			}
		}
	}
}

/*
 * Two texture animations that drive a material's offset and scale: a flipbook that steps through a
 * grid of columns by rows, and a constant scroll. Both keep the material given to Start. Update
 * does nothing unless isEnabled is true, and Start only clears that flag when the material is
 * null; it never sets it.
 */
using System;
using UnityEngine;

public abstract class UVAnimationBase
{
	public bool isEnabled;
    protected Material material;
    public abstract void Update();

    public virtual void Start(Material _material)
    {
        this.material = _material;
        if( this.material == null )
        {
            Debug.LogWarning("A material is missing for uv animation");
            isEnabled = false;
        }
    }
}

[Serializable]
public class ImageSequenceAnimation : UVAnimationBase
{
	public int columns = 1;
	public int rows = 1;
	public float cycleDuration = 1f;

    private float cellWidth;
    private float cellHeight;
	
	private int lastAnimStep = 0;
	private Vector2 appliedCellOffset = Vector2.zero;
	private float playingAnimStartTime;
	
    public override void Start(Material material)
    {
        base.Start(material);
        cellWidth = 1f / columns;
        cellHeight = 1f / rows;

        playingAnimStartTime = Time.time;
    }
    
    public override void Update()
    {
		if(isEnabled)
		{
	        // This is frames per second over the whole grid. For example, 4 columns, 2 rows and
	        // cycleDuration 1 give 8, so at 0.4 s animStep is 3.
	        float animSpeed = (columns * rows) / cycleDuration;
	        int animStep = (int) (((Time.time - playingAnimStartTime) * animSpeed));
	        if( lastAnimStep != animStep )
	        {
	            // Removes only the cell offset this animation applied last, keeping any other
	            // offset such as a UV scroll, before adding the new cell.
	            var uvOffset = material.mainTextureOffset - appliedCellOffset;
	            appliedCellOffset = GetOffsetForAnimStep(animStep);
	            material.mainTextureOffset = appliedCellOffset + uvOffset;
	            lastAnimStep = animStep;
	            material.mainTextureScale = new Vector2( cellWidth, cellHeight );
	        }
		}
    }

    private Vector2 GetOffsetForAnimStep( int animStep )
    {
        // Row 0 maps to the top of the texture because V grows upward. Step 3 in a 4 by 2 grid is
        // column 3, row 0, giving offset (0.75, 0.5).
        int column = animStep % columns;
        int row = animStep / columns;
        return new Vector2( cellWidth * column, cellHeight * (rows - 1 - row));
    }
}

[Serializable]
public class UVOffsetAnimation : UVAnimationBase
{
	public float horizontalSpeed = 0.1f;
	public float verticalSpeed = 0.1f;

    public override void Update()
    {
		if(isEnabled)
		{
	        Vector2 originalOffset = material.mainTextureOffset;
	        // Adds speed times frame time each frame, so speeds are in texture widths or heights
	        // per second.
	        material.mainTextureOffset = new Vector2( originalOffset.x + (horizontalSpeed * Time.deltaTime), originalOffset.y + (verticalSpeed * Time.deltaTime) );
		}
    }
}

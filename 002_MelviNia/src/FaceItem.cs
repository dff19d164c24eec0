/*
 * Base for album and photo list entries. SetIcon fits a downloaded texture into a 300 by 200 box
 * while keeping its aspect ratio, and a loader sprite spins until it is used.
 */
using UnityEngine;

public class FaceItem : MonoBehaviour 
{   
    #region CONSTANTS
    private const int MAX_DEFAULT_WIDTH = 300;
    private const int MAX_DEFAULT_HEIGHT = 200;
    #endregion

    public UISSSButton actionButton;
    public SimpleSprite itemIcon;
    public float Speed;
    public SimpleSprite loaderObj;
    
    protected void StartPreloader()
    {
	    // Gives the loader a visible 70 by 70 size. Update keeps it spinning.
	    loaderObj.SetSize(70,70);
		loaderObj.UpdateUVs ();
    }
    
    public void SetIcon(Texture2D tex)
    {	
        // Unity's null comparison makes this false for an item destroyed while its download was
        // still pending.
        if (this != null && itemIcon != null)
        {
			itemIcon.SetTexture(tex);
			
			float width = MAX_DEFAULT_WIDTH;
			float height = MAX_DEFAULT_HEIGHT;
			float screenRatio = height / width;
			float textureRatio = (float)tex.height / (float)tex.width;
			
			// A 400x400 texture has ratio 1, above 200/300, so the width becomes 200/400*400 = 200
			// and the height stays 200. A 600x200 texture has ratio 1/3, below it, so the height
			// becomes 300/600*200 = 100.
			if (textureRatio > screenRatio)
			{
				width = ((float)MAX_DEFAULT_HEIGHT/tex.height)*tex.width;
			}
			else if (textureRatio < screenRatio)
			{
				height = ((float)MAX_DEFAULT_WIDTH/tex.width)*tex.height;
			}
			
			itemIcon.SetSize(width, height);
			// Setting the lower-left pixel at tex.height together with the full pixel dimensions
			// maps the whole texture onto the sprite.
			itemIcon.SetLowerLeftPixel(0,tex.height);
			itemIcon.SetPixelDimensions(tex.width, tex.height);
			itemIcon.UpdateUVs();
		}
    }
    
	// Update is called once per frame
	void Update () 
	{	
		if (loaderObj != null)
		{
			// Rotates the loader around its z axis by Speed degrees per second.
			loaderObj.transform.localEulerAngles = new Vector3 (
				loaderObj.transform.localEulerAngles.x, 
				loaderObj.transform.localEulerAngles.y, 
				loaderObj.transform.localEulerAngles.z + Speed * Time.deltaTime);	
		}
	}
}

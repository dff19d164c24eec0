/*
 * Feeds its renderer's material to both UV animations once at Start, then updates them every
 * frame, flipbook first and scroll second. If the renderer or its material is missing, it logs a
 * warning and disables itself, so Update does not run.
 */
using UnityEngine;

public class UVAnimator : MonoBehaviour
{
	public ImageSequenceAnimation imageSequence = new ImageSequenceAnimation( );
	public UVOffsetAnimation uvOffset = new UVOffsetAnimation( );

    private void Start( )
    {
        if( renderer == null )
        {
            Debug.LogWarning("A renderer component is missing in game object " + this.gameObject);
            this.enabled = false;
        }
        else if( renderer.material == null )
        {
            Debug.LogWarning("A material is missing in game object " + this.gameObject);
            this.enabled = false;
        }
        else
        {
            // Both animations share the same material, which is why the flipbook subtracts only
            // its own cell offset and leaves the scroll's offset intact.
            imageSequence.Start(renderer.material);
            uvOffset.Start(renderer.material);
        }
        
    }

    private void Update()
    {
        imageSequence.Update();
        uvOffset.Update();
    }
}

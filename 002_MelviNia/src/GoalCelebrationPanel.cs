/*
 * Cycles a material's texture on the panel through screenTextures, switching every
 * screenTextureChangeTime seconds.
 */
using UnityEngine;

public class GoalCelebrationPanel : MonoBehaviour
{
    public Renderer panelRenderer;

    public int screenMaterialId;

    public float screenTextureChangeTime;

    public Texture2D[] screenTextures;
    int currentTexture = 0;
    float nextTextureChangeTime;

    void Update()
    {
        if (Time.time > nextTextureChangeTime)
        {
            // nextTextureChangeTime starts at 0, so the first switch comes on the first frame and
            // shows index 1. The index wraps around: with 3 textures it shows 1, 2, 0, 1 and so
            // on.
            currentTexture = (currentTexture + 1) % screenTextures.Length;
            panelRenderer.materials[screenMaterialId].mainTexture = screenTextures[currentTexture];
            nextTextureChangeTime = Time.time + screenTextureChangeTime;
        }
    }
}

/*
 * Holds a face texture with its normalized eye and mouth points, and can swap eye points that were
 * marked the wrong way round.
 */
using UnityEngine;

[System.Serializable]
public class FaceTextureData
{
    public Texture2D texture;
    public Vector2 leftEyePos;
    public Vector2 rightEyePos;
    public Vector2 mouthPos;

    public void CorrectLeftRightEye()
    {
        Vector2 vectorLeft = leftEyePos - mouthPos;
        Vector2 vectorRight = rightEyePos - mouthPos;

        // z = l.x*r.y - l.y*r.x. With mouth (0.5,0.3), left (0.65,0.6) and right (0.35,0.6), z is
        // 0.09, so the eyes are swapped.
        Vector3 cross = Vector3.Cross(vectorLeft, vectorRight);
        if(cross.z > 0f)
        {
            Vector2 correctLeft = leftEyePos;
            leftEyePos = rightEyePos;
            rightEyePos = correctLeft;
        }
    }

    public override string ToString()
    {
        return "Left eye=" + Helpers.ToStringNoRounding(leftEyePos) + ", Right eye=" + Helpers.ToStringNoRounding(rightEyePos) + ", Mouth=" + Helpers.ToStringNoRounding(mouthPos);
    }
}

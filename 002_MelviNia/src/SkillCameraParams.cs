/*
 * Places a camera relative to a parent pose: the offset is scaled and then rotated by the parent
 * rotation, the two rotations are composed, and the field of view is set.
 */
using UnityEngine;

public class SkillCameraParams : MonoBehaviour
{
	public Vector3 camRotation;
	public Vector3 camPosition;
	public float fov;		// Degrees

	public void ApplyTo(Camera cam, Vector3 parentPos, Quaternion parentRot, float parentScale)
	{
		cam.transform.position = parentPos + parentRot * (camPosition * parentScale);
		cam.transform.rotation = parentRot * Quaternion.Euler(camRotation);
		
		cam.fieldOfView = fov;
	}
	
	public override string ToString()
	{
		return "camRot=" + camRotation + ", camPos=" + camPosition + ", fov=" + fov;
	}
}

/*
 * Restores the world rotation captured in Awake after every frame's updates, so parent rotation or
 * animation can't turn this object.
 */
using UnityEngine;

public class RotationLocker : MonoBehaviour
{
	Quaternion originalRotation;
	Transform myTransform;
	
	void Awake()
	{
		myTransform = transform;
		
		originalRotation = myTransform.rotation;		
	}
	
	void LateUpdate ()
	{
		myTransform.rotation = originalRotation;
	}
}

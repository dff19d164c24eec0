/*
 * Turns the object from initialRotation, which is applied on every enable, toward finalRotation at
 * speed degrees per second, treating the three Euler angles as one vector.
 */
using UnityEngine;

public class SimpleRotationAnim : MonoBehaviour {

	public Vector3 initialRotation;
	public Vector3 finalRotation;
	public float speed;
	
	void OnEnable()
	{
		transform.localRotation = Quaternion.Euler(initialRotation);
	}
	
	// Update is called once per frame
	void Update () {
		// The distance is measured between Euler angle triples read back from the quaternion, not
		// as a true angle between the two rotations.
		Vector3 dir = finalRotation - transform.localRotation.eulerAngles;
		float length = dir.magnitude;
		float delta = speed * Time.deltaTime;
		
		// Snaps to finalRotation once the step would reach or overshoot it, which also avoids
		// dividing by zero.
		if(delta < length)
		{
			Vector3 deltaDir = dir/length;
			transform.localRotation = Quaternion.Euler(transform.localRotation.eulerAngles + deltaDir * delta);
		}
		else
		{
			transform.localRotation = Quaternion.Euler(finalRotation);
		}
	}
}

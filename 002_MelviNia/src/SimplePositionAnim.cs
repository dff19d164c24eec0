/*
 * Moves the object in local space from startPos, which is applied on every enable, toward endPos
 * at speed units per second, then holds it there.
 */
using UnityEngine;

public class SimplePositionAnim : MonoBehaviour {

	public Vector3 startPos;
	public Vector3 endPos;
	public float speed;

	void OnEnable()
	{
		transform.localPosition = startPos;
	}

	// Update is called once per frame
	void Update () {
		Vector3 dir = endPos - transform.localPosition;
		float length = dir.magnitude;
		float delta = speed * Time.deltaTime;

		// Snaps to endPos once the next step would reach or pass it; with length 0.05 and delta
		// 0.1, it lands exactly on endPos. This branch also avoids dividing by a zero length when
		// the object already sits at endPos.
		if(delta < length)
		{
			Vector3 deltaDir = dir/length;
			transform.localPosition += deltaDir * delta;
		}
		else
		{
			transform.localPosition = endPos;
		}
	}
}

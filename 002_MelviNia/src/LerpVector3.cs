using UnityEngine;

//linear interpolated vector
public class LerpVector3
{
	public Vector3 actual = Vector3.zero;
	public Vector3 next = Vector3.zero;
	
	//returns the translated pos
	public Vector3 Lerp(float influence)
	{
		// Each call closes that fraction of the remaining gap, so 0.5 halves it.
		actual = Vector3.Lerp(actual, next, influence);
		return actual;	
	}
}

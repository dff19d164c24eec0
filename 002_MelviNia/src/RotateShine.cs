/*
 * Spins a sprite about its local z axis and pulses its alpha between minAlpha and 1, pushing the
 * color and UVs to the sprite every frame.
 */
using UnityEngine;

public class RotateShine : MonoBehaviour
{
	public Color CurrentColor{get{return myColor;} set{myColor = value;}}
	
	public Color myColor = Color.black;
	public SimpleSprite shine1;
	public float speed1 = -10.0f;
	bool increasing;
	float alphaSpeed = 0.35f;
	float minAlpha = 0.2f;
	float currentAlpha = 1.0f;
	
	void Start()
	{
		if(shine1 == null)
		{
			shine1 = gameObject.GetComponent<SimpleSprite>();
		}
	}

  void Update ()
	{
		if(increasing)
		{
			// Clamping lands alpha exactly on 1 or minAlpha, which makes the equality checks
			// reachable and flips the direction. At 0.35 per second, a swing from 0.2 to 1 takes
			// about 2.3 s.
			currentAlpha = Mathf.Clamp(currentAlpha + alphaSpeed * Time.deltaTime, minAlpha, 1);
			if(currentAlpha == 1)
			{
				increasing = false;
			}
		}
		else
		{
			currentAlpha = Mathf.Clamp(currentAlpha - alphaSpeed * Time.deltaTime, minAlpha, 1);	
			if(currentAlpha == minAlpha)
			{
				increasing = true;
			}
		}
		
		myColor.a = currentAlpha;
		float angle = shine1.transform.localEulerAngles.z; 
		// The angle is advanced by speed1 degrees per second, while the x and y angles are kept as
		// they are.
		shine1.transform.localEulerAngles = new Vector3(shine1.transform.localEulerAngles.x, shine1.transform.localEulerAngles.y, angle + speed1 * Time.deltaTime);
		
    shine1.SetColor(myColor); 
		shine1.UpdateUVs();
	}
}

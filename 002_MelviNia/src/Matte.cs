using UnityEngine;

public class Matte : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
		Renderer[] renderers = GetComponentsInChildren<Renderer>() as Renderer[];
		foreach (Renderer renderer in renderers)
		{			
			// 2002 is just after Unity's Geometry queue (2000), so these draw after ordinary
			// opaque objects. Accessing .material gives each renderer its own material instance.
			renderer.material.renderQueue = 2002;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}

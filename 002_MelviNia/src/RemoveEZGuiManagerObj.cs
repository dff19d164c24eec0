/*
 * Destroys its own object on the first frame where Helpers.IsActiveScene holds and a UIManager
 * instance exists.
 */
using UnityEngine;

public class RemoveEZGuiManagerObj : MonoBehaviour
{
	void Update ()
	{
		if(Helpers.IsActiveScene && UIManager.instance != null)
		{
			Destroy(gameObject);
		}	
	}
}

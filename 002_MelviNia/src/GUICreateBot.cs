/*
 * Draws a button that makes the shared CreatorBot send every bot to the create service.
 */
using UnityEngine;

public class GUICreateBot : MonoBehaviour
{
	void OnGUI ()
	{
		if ( GUI.Button( new Rect ( 10, 10, 100, 20 ), "Create Bots" ) ) {
			CreatorBot.Instance.InsertBotsToDataBase();
		}  
	}
}

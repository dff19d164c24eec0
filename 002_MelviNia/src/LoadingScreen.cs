/*
 * On its first frame, restores normal time scale, refreshes energy timing and starts loading the
 * next scene, then does nothing more.
 */
using UnityEngine;

public class LoadingScreen : MonoBehaviour 
{	
	private bool hasLoadedNextSecene;
	
	private void Update()
	{		
		if (!hasLoadedNextSecene)
		{
			// Sets timeScale back to 1 before loading, in case an earlier scene left time paused
			// or scaled.
			Time.timeScale = 1f;
			
			Energy.Instance.OnTimeChanged();
			LevelLoader.Instance.StartLoadingInLoadScreen();
				
			hasLoadedNextSecene= true;
		}	
	}	
}

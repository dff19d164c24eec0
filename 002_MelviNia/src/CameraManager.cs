using UnityEngine;

/// <summary>
/// Camera manager.
/// </summary>
public class CameraManager : MonoBehaviour
{
	#region Fields (3)
	private GameplayCamera gameplayCamera;
	private GoalCelebrationCamera celebrationCamera;
    private SpecialKickCamera specialKickCamera;
    #endregion Fields 


	private SSSCameraBase activeCamera;

	#region Properties (4)
	
	/// <summary>
	/// Gets the active camera.
	/// </summary>
	/// <value>The active camera.</value>
	public SSSCameraBase ActiveCamera
	{
		get { return activeCamera; }
	}
	
	/// <summary>
	/// Gets the gameplay camera.
	/// </summary>
	/// <value>The gameplay camera.</value>
	public GameplayCamera GameplayCamera
	{
		get { return gameplayCamera; }
	}

    /// <summary>
    /// Gets the special kick camera.
    /// </summary>
	public SpecialKickCamera SpecialKickCamera
    {
        get { return specialKickCamera; }
    }
    
    /// <summary>
    /// Gets the goal celebration camera.
    /// </summary>
	public GoalCelebrationCamera GoalCelebrationCamera
	{
		get { return celebrationCamera; }
	}

    /// <summary>
    /// Gets the UICamera.
    /// </summary>
	public Camera UICamera
    {
        // Always the camera of the first UI camera entry.
        get { return UIManager.instance.uiCameras[0].camera; }
    }
	#endregion Properties
	
	#region MonoBehaviour methods (3)
	
	/// <summary>
	/// Executed once the script instance was loaded.
	/// </summary>
	protected virtual void Awake()
	{
		// FindObjectOfType returns null when no such object is active, and Start would then throw.
		// One of each camera is expected in the scene.
		gameplayCamera = (GameplayCamera)FindObjectOfType(typeof(GameplayCamera));
		celebrationCamera = (GoalCelebrationCamera)FindObjectOfType(typeof(GoalCelebrationCamera));
        specialKickCamera = (SpecialKickCamera)FindObjectOfType(typeof(SpecialKickCamera));
	}
	
	/// <summary>
	/// Executed just before the first Update() call.
	/// </summary>
	protected virtual void Start()
	{
		// All three are switched off first so that only the camera chosen next has an enabled
		// Camera and AudioListener.
		gameplayCamera.IsActive = false;
	    celebrationCamera.IsActive = false;
		specialKickCamera.IsActive = false;
		
		ActivateCamera(gameplayCamera);
	}
	
	/// <summary>
	/// Executed once per game frame.
	/// </summary>
	private void Update()
	{
        // Chosen every frame by priority: goal celebration, then special kick while it has a
        // player, then gameplay.
        if (MatchGameManager.Instance.IsInGoalCelebrationCinematic)
        {
            ActivateCamera(celebrationCamera);
        }
        else if (specialKickCamera.Player != null)
        {
            ActivateCamera(specialKickCamera);
        }
		else
		{
		    ActivateCamera(gameplayCamera);
		}
	}
	
	#endregion MonoBehaviour methods 
	
	#region Private methods (1)
	
	/// <summary>
	/// Activates the camera.
	/// </summary>
	/// <param name="camera">Camera.</param>
	private void ActivateCamera(SSSCameraBase camera)
	{
		// Switching to the already active camera does nothing, so OnActivated is not repeated
		// every frame.
		if (activeCamera != camera)
		{
			if (activeCamera != null)
				activeCamera.IsActive = false;
			
			camera.IsActive = true;
			activeCamera = camera;
		}
	}
	
	#endregion Private methods 
}

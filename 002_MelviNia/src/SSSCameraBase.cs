using UnityEngine;

/// <summary>
/// SSS camera base class.
/// </summary>
[RequireComponent(typeof(AudioListener), typeof(Camera))]
public abstract class SSSCameraBase : MonoBehaviour
{
	#region Properties (2)

	public bool IsActive
	{
		// The active state is read from Camera.enabled.
		get { return MyCamera.enabled; }
		set 
		{
			// The AudioListener is toggled with the camera so that only the active camera hears
			// the scene.
			GetComponent<AudioListener>().enabled = value;
			MyCamera.enabled = value; 
			
			// The hooks run on every set, even if the value is unchanged.
			if (value)
				OnActivated();
			else
				OnDeactivated();
		}
	}

	public Camera MyCamera { get; private set; }
    #endregion Properties 

    #region MonoBehaviour methods (4)
    
    /// <summary>
    /// Executed once the script instance was loaded.
    /// </summary>
    protected virtual void Awake()
    {
        // MyCamera is assigned in Awake. Using IsActive before Awake throws.
        MyCamera = camera;
    }

	/// <summary>
	/// Executed just before the first Update() call.
	/// </summary>
	protected virtual void Start()
	{
	}

	protected virtual void LateUpdate() { }

	protected virtual void OnActivated() { }
	
	protected virtual void OnDeactivated()
	{
	}

	#endregion MonoBehaviour methods 
}

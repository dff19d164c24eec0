/*
 * Separates a clip's horizontal root-bone travel from the skeleton so a caller can apply it as
 * movement elsewhere. Enable takes a snapshot of the root bone's local pose, a yaw rotation and a
 * reference forward vector. Each ExtractRootMotion call then reports the motion since the previous
 * call and pins the bone back toward that snapshot, and Disable restores the snapshot. Extraction
 * while disabled yields zero motion and a warning.
 */
using UnityEngine;
using MelviNia.Config;

public class RootMotionController
{
    Transform rootBone;
    bool isEnabled;
    /// <summary>
    /// Rotation passed to Enable; it turns the bone-space horizontal offset into the frame the
    /// caller moves in.
    /// </summary>
    Quaternion startingRotation;
    Quaternion startingRootRotation;
    Vector3 startingRootPosition;
    /// <summary>
    /// Cumulative rotated offset up to the previous extraction; the next delta is measured against
    /// it.
    /// </summary>
    Vector3 lastPosition;
    Quaternion lastTotalRotDelta;
    /// <summary>
    /// World forward expressed in the root bone's own space at Enable time, so bone rotation times
    /// this vector shows how the bone's forward has turned since then.
    /// </summary>
    Vector3 inverseForwardVector = new Vector3();
    
    bool rootTranslationEnabled = true;
    bool rootRotationEnabled = true;
    
    public RootMotionController(Transform _rootBone)
    {
        this.rootBone = _rootBone;
    }
    
    public bool IsEnabled
    {
        get { return this.isEnabled; }
    }
    
    public bool RootTranslationEnabled
    {
        get { return this.rootTranslationEnabled; }
        set { this.rootTranslationEnabled = value; }
    }
    
    public bool RootRotationEnabled
    {
        get { return this.rootRotationEnabled; }
        set { this.rootRotationEnabled = value; }
    }
    
    /// <summary>
    /// Calling this again while enabled takes a new snapshot of the bone's current pose and
    /// restarts both accumulators from zero.
    /// </summary>
    public void Enable(Quaternion _startingRotation)
    {
		if (isEnabled)
		{
			UnityLogger.LogS("Root motion re-enabled", SupressedLogConfigKey.RootMotion);
		}
		else
		{
			UnityLogger.LogS("Root motion enabled", SupressedLogConfigKey.RootMotion);
		}
        
        this.isEnabled = true;
        this.startingRotation = _startingRotation;
        startingRootPosition = this.rootBone.localPosition;
        startingRootRotation = this.rootBone.localRotation;
        this.inverseForwardVector = Quaternion.Inverse(this.rootBone.rotation) * Vector3.forward;
        this.lastPosition = new Vector3();
        this.lastTotalRotDelta = Quaternion.identity;
    }
    
    /// <summary>
    /// Does nothing when already disabled; otherwise returns the bone to the pose captured by the
    /// last Enable.
    /// </summary>
    public void Disable()
    {
		if (isEnabled)
		{
			UnityLogger.LogS("Root motion disabled", SupressedLogConfigKey.RootMotion);
			
			this.isEnabled = false;
			this.rootBone.localPosition = startingRootPosition;
			this.rootBone.localRotation = startingRootRotation;
		}
    }
    
    public void ExtractRootMotion(out Vector3 deltaMove, out Quaternion deltaRotation)
    {
        if (this.isEnabled)
        {
            if (this.rootTranslationEnabled)
            {
                // Only x and z count and the height stays in the animation: a bone 0.3 along x and
                // 0.1 up from the start gives (0.3, 0, 0) before rotation.
                Vector3 planeRootLocalPosition =
                                                    new Vector3(this.rootBone.localPosition.x - startingRootPosition.x,
                                                                0, 
                                                                this.rootBone.localPosition.z - startingRootPosition.z);    
                
                
                Vector3 currentPosition = this.startingRotation * planeRootLocalPosition;
                // The offset is cumulative from Enable, so the delta is the difference of totals:
                // totals of 0.2 and then 0.5 along z give deltas of 0.2 and then 0.3.
                deltaMove = currentPosition - this.lastPosition;
               
                
                this.lastPosition = currentPosition;    
                
                // Pinning x and z back to the start keeps the skeleton from drifting off its
                // transform, while the animated height is kept.
                rootBone.localPosition =
                                        new Vector3(this.startingRootPosition.x,
                                                    this.rootBone.localPosition.y,
                                                    this.startingRootPosition.z);
            }
            else
            {
                deltaMove = new Vector3();
            }
            
            if (this.rootRotationEnabled)
            {
                Vector3 currentForwardVector = this.rootBone.rotation * this.inverseForwardVector;
                // At Enable the current forward equals world forward, so this is identity. Later
                // it is the rotation that brings the turned forward back onto world forward.
                Quaternion currentRot = Quaternion.FromToRotation(currentForwardVector, Vector3.forward);
                deltaRotation = currentRot * Quaternion.Inverse(this.lastTotalRotDelta);
				
                this.lastTotalRotDelta = currentRot;
                
                // Applying the correction cancels the bone's turn, leaving the caller to carry the
                // rotation.
                rootBone.rotation = currentRot * rootBone.rotation;
            }
            else
            {
                deltaRotation = Quaternion.identity;
            }
            
            UnityLogger.LogS("Extracted deltaMove = " + deltaMove.x + ", " + deltaMove.y + ", " + deltaMove.z
                             + ", "
                             + ", extracted deltaRot = " + deltaRotation.eulerAngles.x + ", " + deltaRotation.eulerAngles.y + ", " + deltaRotation.eulerAngles.z,
			                 MelviNia.Config.SupressedLogConfigKey.RootMotion);
        }
        else
        {
            deltaMove = new Vector3();
            deltaRotation = Quaternion.identity;
            Debug.LogWarning("Root motion controller disabled!");
        }
    }
    
    /// <summary>
    /// Draws the root bone's local axes while enabled, each one unit long from the bone's world
    /// position: blue forward, green up, red right.
    /// </summary>
    public void OnDrawGizmos()
    {
        if (this.IsEnabled)
        {
            
            Gizmos.color = Color.blue;
            Gizmos.DrawLine(this.rootBone.transform.position,
                            this.rootBone.transform.position + this.rootBone.transform.localRotation *
                            Vector3.forward);
            Gizmos.color = Color.green;
            Gizmos.DrawLine(this.rootBone.transform.position,
                            this.rootBone.transform.position + this.rootBone.transform.localRotation * Vector3.up);
            Gizmos.color = Color.red;
            Gizmos.DrawLine(this.rootBone.transform.position,
                            this.rootBone.transform.position + this.rootBone.transform.localRotation * Vector3.right);
        }
    }
}

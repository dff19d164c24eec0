/*
 * Drives the match camera that follows the ball. Each LateUpdate while active, it blends two
 * ZoomableCameraParams sets by zoomValue and aims at the ball's floor position, or its owner's,
 * plus an offset. It limits each step of the aim so that viewport edge points projected onto the
 * floor stay near the field bounds, then eases the look-at and the position toward their targets.
 * During GamePreparation it uses a fixed kick-off pose instead. Each frame's pose is stored in
 * oldPosition and oldLookAt as the base for the next frame's easing and limits.
 */
using System;
using System.Linq;
using UnityEngine;

using MelviNia.GameSimulation;

/// <summary>
/// Zoomable camera params.
/// </summary>
[Serializable]
public class ZoomableCameraParams
{
	#region Fields (7)

	/// <summary>
	/// Length of the offset from the look-at point to the camera; this offset is rotated by the
	/// pitch angle.
	/// </summary>
	public float distance;
	public float minPitchAngle;
	public float maxPitchAngle;
	public Vector3 lookAtOffset;

    /// <summary>
    /// Viewport fractions (0 to 1) that mark the screen points whose floor projections are kept
    /// near the field edges.
    /// </summary>
    public float VPSideMarginInScreenPct;
    public float VPUpMarginInScreenPct;
    public float VPDownMarginInScreenPct;
    /// <summary>
    /// Scales the camera's z before a square root, which compresses sideways travel; for example, z
    /// = 8 with 0.5 gives 2.
    /// </summary>
    public float yawVariationFactor = 0.5f;

    #endregion Fields 

    #region Methods (1)
    
    /// <summary>
    /// Lerp the specified min, max and alpha.
    /// </summary>
    /// <param name="min">Minimum value.</param>
    /// <param name="max">Maximum value.</param>
    /// <param name="alpha">interpolation value.</param>
	public static ZoomableCameraParams Lerp(ZoomableCameraParams min, ZoomableCameraParams max, float alpha)
	{
		// Each field is interpolated on its own. Mathf.Lerp clamps alpha to 0..1, so alpha 0
		// copies min and alpha 1 copies max.
		return new ZoomableCameraParams()
		{
			distance = Mathf.Lerp(min.distance, max.distance, alpha),
			minPitchAngle = Mathf.Lerp(min.minPitchAngle, max.minPitchAngle, alpha),
			maxPitchAngle = Mathf.Lerp(min.maxPitchAngle, max.maxPitchAngle, alpha),
			lookAtOffset = Vector3.Lerp(min.lookAtOffset, max.lookAtOffset, alpha),

            VPSideMarginInScreenPct = Mathf.Lerp(min.VPSideMarginInScreenPct, max.VPSideMarginInScreenPct, alpha),
            VPUpMarginInScreenPct = Mathf.Lerp(min.VPUpMarginInScreenPct, max.VPUpMarginInScreenPct, alpha),
            VPDownMarginInScreenPct = Mathf.Lerp(min.VPDownMarginInScreenPct, max.VPDownMarginInScreenPct, alpha),
			yawVariationFactor = Mathf.Lerp(min.yawVariationFactor, max.yawVariationFactor, alpha),
        };
    }
    
    #endregion Methods 
}

/// <summary>
/// Gameplay camera.
/// </summary>
public class GameplayCamera : SSSCameraBase
{
	#region Fields (10)

    /// <summary>
    /// Blended by zoomValue, which the I/O keys and UpdateZoom keep within 0..1.
    /// </summary>
    public ZoomableCameraParams paramsForMinDistance;
    public ZoomableCameraParams paramsForMaxDistance;
	public float zoomValue;
	public float interpSpeed;
	public float kickOffPitch;
	public float kickOffDistance;
	public Vector3 kickOffLookAt;

    /// <summary>
    /// Last frame's pose. Both start at the zero vector and serve as the base for the easing and
    /// the step limits.
    /// </summary>
    private Vector3 oldPosition;
    private Vector3 oldLookAt;
    private bool wasUpLockedLastFrame = false;

    #endregion Fields 

	#region Properties (3)
    
	/// <summary>
	/// Gets the current parameters.
	/// </summary>
	/// <value>The current parameters.</value>
	public ZoomableCameraParams CurrentParams
	{
		get 
		{
			ZoomableCameraParams ret = ZoomableCameraParams.Lerp(paramsForMinDistance, paramsForMaxDistance, zoomValue);
			// ret is a new object, so negating z here leaves the serialized params untouched. The
			// offset points the other way along z when the own goal is not at the left.
			if (!MatchGameManager.Instance.MatchSim.PlayerSimTeam.IsOwnGoalAtLeft)
				ret.lookAtOffset.z *= -1;
			return ret;
		}
	}
	
	/// <summary>
	/// Gets the  ball position.
	/// </summary>
	/// <value>The  ball position.</value>
	private Vector3 BallPosition
	{
		get
		{
		    SimBall simBall = MatchGameManager.Instance.Ball.SimBall;
			// A carried ball is tracked at its owner's position.
			return Helpers.GetVector3(simBall.Owner != null ? simBall.Owner.BasePosition : simBall.BasePosition);
		}
	}
    
    /// <summary>
    /// Gets the current look at.
    /// </summary>
    /// <value>Current look at.</value>
    public Vector3 CurrentLookAt { get; private set; }

    #endregion Properties 

    #region MonoBehaviour methods (2)
    
    /// <summary>
    /// Executed just before the first Update() call.
    /// </summary>
    protected override void Start()
    {
        base.Start();
    }

	protected override void LateUpdate()
	{
        base.LateUpdate();

		// In the None state the camera stays where it is, but the zoom keys below still act.
		if (IsActive && MatchGameManager.Instance.GameSim.GameState != BasicStates.None)
		{
			Vector3 camPos;

			if (MatchGameManager.Instance.GameSim.GameState != BasicStates.GamePreparation)
			{
				ZoomableCameraParams p = CurrentParams;

				Vector3 newLookAt = BallPosition;
				// The aim is flattened onto the floor (y = 0) before the offset is added.
				newLookAt.y = 0;
                newLookAt += p.lookAtOffset;

                Vector3 CamPoint;
                float calc;
                float PointCamSal;

                float FieldPerspectivecalc = (GlobalParams.Instance.ConfigManager.configs.field.FieldWidth * 0.5f);
                // Floor point under the bottom centre of the screen. It uses the camera's pose
                // from the previous frame, because the transform is set only at the end of this
                // method.
                Vector3 FieldPerspectiveCamPoint = GetPointInFloorFromVPPos(new Vector3(0.5f, p.VPDownMarginInScreenPct, 0f));
                float FieldPerspectivePointCamSal = FieldPerspectivecalc - FieldPerspectiveCamPoint.x;


                // When that point lies more than 2 units beyond +FieldWidth/2, the aim is pulled
                // back by the excess, whatever the ball does; for example, -3 moves it 3 units
                // toward -x.
                if (FieldPerspectivePointCamSal < -2)
                {
                    newLookAt.x = oldLookAt.x + FieldPerspectivePointCamSal;
                }
                else
                {
                    if (newLookAt.x < oldLookAt.x)  // SE VA PARA ATRAS!
                    {
                        // When moving toward -x, the top-centre floor point is checked against
                        // -FieldWidth/2. With width 60 and the point at x = -28, PointCamSal is
                        // -2, so a desired step of -5 is cut to -2. If the point is already past
                        // the edge, Min(...,0) stops the step at 0.
                        CamPoint = GetPointInFloorFromVPPos(new Vector3(0.5f, 1f - p.VPUpMarginInScreenPct, 0));
                        calc = (GlobalParams.Instance.ConfigManager.configs.field.FieldWidth * -0.5f);
                        PointCamSal = calc - CamPoint.x;

                        if (newLookAt.x - oldLookAt.x < PointCamSal)
                        {
                            newLookAt.x = oldLookAt.x + Mathf.Min(PointCamSal, 0);

                        }
                    }
                    else if (newLookAt.x > oldLookAt.x)
                    {
                        // When moving toward +x, the bottom-centre point is reused, and Max(...,0)
                        // keeps the step from reversing.
                        calc = (GlobalParams.Instance.ConfigManager.configs.field.FieldWidth * 0.5f);
                        PointCamSal = calc - FieldPerspectiveCamPoint.x;

                        if (newLookAt.x - oldLookAt.x > PointCamSal)
                        {
                            newLookAt.x = oldLookAt.x + Mathf.Max(PointCamSal, 0);
                        }
                    }
                }

                // Steps along z are limited the same way against ±FieldLength/2, using the
                // bottom-left and bottom-right margin points.
                if (newLookAt.z < oldLookAt.z)
                {
                    CamPoint = GetPointInFloorFromVPPos(new Vector3(p.VPSideMarginInScreenPct, p.VPDownMarginInScreenPct, 0f));
                    calc = GlobalParams.Instance.ConfigManager.configs.field.FieldLength * -0.5f;
                    PointCamSal = calc - CamPoint.z;

                    if ((newLookAt.z - oldLookAt.z) < PointCamSal)
                    {
                        newLookAt.z = oldLookAt.z + Mathf.Min(PointCamSal, 0);
                    }
                }
                else if (newLookAt.z > oldLookAt.z)
                {
                    CamPoint = GetPointInFloorFromVPPos(new Vector3(1f - p.VPSideMarginInScreenPct, p.VPDownMarginInScreenPct, 0f));
                    calc = GlobalParams.Instance.ConfigManager.configs.field.FieldLength * 0.5f;
                    PointCamSal = calc - CamPoint.z;

                    if ((newLookAt.z - oldLookAt.z) > PointCamSal)
                    {
                        newLookAt.z = oldLookAt.z + Mathf.Max(PointCamSal, 0);
                    }
                }

				// Closes deltaTime*interpSpeed of the gap each frame; for example, 0.02 * 5 covers
				// 10% of it.
				CurrentLookAt = oldLookAt + (newLookAt - oldLookAt) * Time.deltaTime * interpSpeed;

				// Reflejamos el pitch angle dependiendo de la posición de la lateral y la situación de nuestra portería
				float ballDistToHalfField = (BallPosition.x/ GlobalParams.Instance.ConfigManager.configs.field.FieldWidth + 0.5f);
				// Maps ball x from -FieldWidth/2..+FieldWidth/2 onto 0..1. For example, x = 0
				// gives 0.5, so the pitch lands halfway between min and max.
				float pitchAngle = Mathf.Lerp(p.minPitchAngle, p.maxPitchAngle,  ballDistToHalfField);
				Quaternion pitchRot = Quaternion.Euler(0, 0, pitchAngle);
				
				// Rotating (distance,0,0) about z by the pitch puts the offset in the x-y plane;
				// pitch 45 with distance 10 gives about (7.07, 7.07, 0).
				Vector3 newCamPos = CurrentLookAt + pitchRot * new Vector3(p.distance, 0, 0);

                // The absolute z is square-rooted with its sign kept; z = 0 falls to the else
                // branch and stays 0.
                if (newCamPos.z > 0)
                    newCamPos.z = Mathf.Sqrt(newCamPos.z * p.yawVariationFactor); // sqrt (z * n) // for n = 0.5;
                else
                    newCamPos.z = -Mathf.Sqrt(-newCamPos.z * p.yawVariationFactor);

				camPos = oldPosition + (newCamPos - oldPosition) * Time.deltaTime * interpSpeed;
			}
			else
			{
				// Fixed pose with no easing. Storing it below lets the easing resume from this
				// pose once play starts.
				CurrentLookAt = kickOffLookAt;
				Quaternion pitchRot = Quaternion.Euler(0, 0, kickOffPitch);
				camPos = CurrentLookAt + pitchRot * new Vector3(kickOffDistance, 0, 0);
			}

            oldPosition = camPos;
            oldLookAt = CurrentLookAt;
	
			transform.position = camPos;
			transform.LookAt(CurrentLookAt);
		}		

		if (Input.GetKey(KeyCode.I))
		{
			zoomValue = Mathf.Max(zoomValue - Time.deltaTime, 0);
		}
		else if (Input.GetKey(KeyCode.O))
		{
			zoomValue = Mathf.Min(zoomValue + Time.deltaTime, 1);
		}
	}
    
    #endregion MonoBehaviour methods 

    #region Private methods (1)

    /// <summary>
    /// Gets the point in floor from a viewport position.
    /// </summary>
    /// <returns>The point in floor from the viewport position.</returns>
    /// <param name="vpPoint">Viewport point.</param>
	private Vector3 GetPointInFloorFromVPPos(Vector3 vpPoint)
	{
		// Casts a ray through the viewport point from the gameplay camera and scales it until y
		// reaches the floor. For example, origin y 10 and direction y -0.5 give a multiplier of
		// 20, which lands at y 0.
		Ray ray = MatchGameManager.Instance.CameraManager.GameplayCamera.MyCamera.ViewportPointToRay(vpPoint);
		float mult = Mathf.Abs(ray.origin.y / ray.direction.y);
		return ray.origin + ray.direction * mult;
	}

    #endregion Private methods 
	#region Public methods (1)

	/// <summary>
	/// Update the zoom.
	/// </summary>
	/// <param name="delta">Delta.</param>
	public void UpdateZoom(float delta)
	{
		// Clamps to 0..1, so any delta past either end saturates.
		zoomValue = Mathf.Clamp01(zoomValue + delta);
	}

	#endregion Public methods 

}

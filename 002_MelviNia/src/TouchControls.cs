/*
 * Touch controller for the match. Every command is a tap released this frame on a touch
 * InGameInputManager has not blocked, resolved through the touch device from the tap's previous
 * position. A tap on the goal means kick. A tap on a rival holding the ball means tackle. A tap on
 * a teammate other than the active player means pass or switch. A floor point far enough from the
 * active player means open pass. Each query scans touches in index order and returns on the first
 * match. Movement and power-up never fire here.
 */
using MelviNia.Config;
using UnityEngine;

public class TouchControls : InputControllerBase
{
    public override bool IsKickCommandActive 
    {
        get 
        {
            TouchInputDeviceBase input = InputManager.Instance.TouchInputDevice;
            for (int i = 0; i < input.Touches.Length; i++)
            {
                if (this.WasTapReleasedThisFrame(i))
                {
                    Vector3 shotPoint;
                    // Any released tap that hits the goal counts as a kick, even without the ball.
                    // The shot indicator appears only when the active player has it.
                    if (input.GetPointOnGoalFromScreenPos(input.Touches[i].previousTouchPosition, out shotPoint))
                    {
                        UnityPlayer activePlayer = InGameInputManager.Instance.ActivePlayer;
                        if (activePlayer.SimPlayer.HasBall)
                        {
                            activePlayer.actionIndicator.ShowShotIndicator(shotPoint);
                        }
                        return true;
                    }
                }
            }
            return false;
        }
    }

    public override bool IsTackleCommandActive
    {
        get 
        {
            TouchInputDeviceBase input = InputManager.Instance.TouchInputDevice;
            for (int i = 0; i < input.Touches.Length; i++)
            {
                UnityPlayer tackleTarget;
                // The tap must land on a rival who currently has the ball, otherwise it is not a
                // tackle.
                if (this.WasTapReleasedThisFrame(i) &&
                    input.GetPlayerFromScreenPos(input.Touches[i].previousTouchPosition, out tackleTarget) && 
                    Helpers.IsRivalPlayer(tackleTarget) && tackleTarget.SimPlayer.HasBall)
                {                    
                        return true;
                    
                }
            }
            return false;
        }
    }

    public override bool IsPowerUpCommandActive
    {
        get { return false; }
    }

    public override Vector3 MovePlayerDir
    {
        get { return Vector3.zero; }
    }

    public override void UpdateControls()
    {
        
    }

    public override bool IsPassCommandActive(out UnityPlayer targetPlayer)
    {
        TouchInputDeviceBase input = InputManager.Instance.TouchInputDevice;
        for (int i = 0; i < input.Touches.Length; i++)
        {
            if (this.WasTapReleasedThisFrame(i))
            {
                UnityPlayer activePlayer = InGameInputManager.Instance.ActivePlayer;
                // The same tap also satisfies IsSwitchPlayerCommandActive, since both accept a
                // non-rival player who is not active.
                if (input.GetPlayerFromScreenPos(input.Touches[i].previousTouchPosition, out targetPlayer)
                    && !Helpers.IsRivalPlayer(targetPlayer)
                    && targetPlayer != activePlayer )
                {
                    if (activePlayer.SimPlayer.HasBall)
                    {
                        activePlayer.actionIndicator.ShowPassIndicator(targetPlayer);
                    }
                    return true;
                }
            }
        }
        targetPlayer = null;
        return false;
    }

    public override bool IsOpenPassCommandActive(out Vector3 targetPoint)
    {
        TouchInputDeviceBase input = InputManager.Instance.TouchInputDevice;
        for (int i = 0; i < input.Touches.Length; i++)
        {
            if (this.WasTapReleasedThisFrame(i))
            {
                // The tapped floor point is first clipped to the field boundary along the line
                // from the active player.
                Vector3 pointInFloor = input.GetPointInFloorFromScreenPos(input.Touches[i].previousTouchPosition);
                UnityPlayer activePlayer = InGameInputManager.Instance.ActivePlayer;
                targetPoint = this.ConvertFloorPointIntoFieldPoint(pointInFloor, activePlayer.transform.position);
                // A tap that ends up no farther than openPassMinDistance from the active player is
                // not an open pass, and the scan moves on.
                if (Vector3.Distance(targetPoint, activePlayer.transform.position) > InGameInputManager.Instance.openPassMinDistance)
                {
                    if (activePlayer.SimPlayer.HasBall)
                    {
                        activePlayer.actionIndicator.ShowOpenPassIndicator(targetPoint);
                    }
                    return true;
                }
            }
        }
        targetPoint = Vector3.zero;
        return false;
    }

    public override bool IsSwitchPlayerCommandActive(out UnityPlayer desiredActivePlayer)
    {
        TouchInputDeviceBase input = InputManager.Instance.TouchInputDevice;
        for (int i = 0; i < input.Touches.Length; i++)
        {
            UnityPlayer player;
            // Same target test as the pass query but without showing an indicator.
            if (this.WasTapReleasedThisFrame(i)
                && input.GetPlayerFromScreenPos(input.Touches[i].previousTouchPosition, out player)
                && !Helpers.IsRivalPlayer(player) && player != InGameInputManager.Instance.ActivePlayer)
            {
                desiredActivePlayer = player;
                return true;
            }
        }
        desiredActivePlayer = null;
        return false;
    }

    private bool WasTapReleasedThisFrame(int touchId)
    {
        // A blocked touch can never count as a tap, whatever its release state.
        return !InGameInputManager.Instance.BlockedTouchesThisFrame[touchId]
                    && InputManager.Instance.TouchInputDevice.Touches[touchId].ReleasedTapThisFrame;
    }

    /// <summary>
    /// Returns the tapped point if it lies inside the field. Otherwise returns where the line from
    /// origin toward it first meets the field boundary, with the field centred on the world origin.
    /// </summary>
    private Vector3 ConvertFloorPointIntoFieldPoint(Vector3 pointInFloor, Vector3 origin)
    {
        Vector3 dir = pointInFloor - origin;
        Vector3 result = Vector3.zero;
        float dirMag = dir.magnitude;
        Vector3 dirNormalized = dir / dirMag;

        float fieldHalfWidth = GlobalParams.Instance.ConfigManager.configs.field.FieldWidth / 2;
        // The end lines are drawn 0.2 in from the true length, and another 0.5 in when the kick
        // flag is off. A length of 40 gives 19.8 or 19.3.
        float fieldHalfLength = GlobalParams.Instance.ConfigManager.configs.field.FieldLength / 2 - 0.2f;
        if (!InGameInputManager.Instance.ActiveFlags.kick)
            fieldHalfLength = fieldHalfLength - 0.5f;

        float pointInLineH = dirNormalized.x > 0.0f ? fieldHalfWidth : -fieldHalfWidth;
        float pointInLineV = dirNormalized.z > 0.0f ? fieldHalfLength : -fieldHalfLength;

        // First tries the end line on the side the tap points to. Example: origin (0,0,0), width
        // 20, half-length 19.8, tap (15,0,30) gives z = 19.8 and x = 15 * 19.8 / 30 = 9.9.
        result = new Vector3(0f, 0f, pointInLineV - origin.z);
        result.x = dir.x * result.z / dir.z;

        // A tap straight along z or straight along x hits only one kind of line, so the general
        // case is skipped.
        if (dirNormalized.x == 0f)
            result = new Vector3(0f, 0f, pointInLineV - origin.z);
        else if (dirNormalized.z == 0f)
            result = new Vector3(pointInLineH - origin.x, 0f, 0f);
        else if (Mathf.Abs(origin.x + result.x) > fieldHalfWidth)
        {
            result = new Vector3(pointInLineH - origin.x, 0f, 0f);
            result.z = dir.z * result.x / dir.x;
        }

        // If the crossing still lands outside on both axes, it snaps to the corner on the tapped
        // side.
        if (Mathf.Abs(origin.z + result.z) > fieldHalfLength
            && Mathf.Abs(origin.x + result.x) > fieldHalfWidth)
        {
            result = new Vector3(pointInLineH - origin.x, 0f, pointInLineV - origin.z);
        }

        // A boundary hit farther away than the tap means the tap is inside the field, so it is
        // returned unchanged.
        if (result.magnitude > dirMag)
            return pointInFloor;

        return origin + result;
    }

    public override bool IsTouchBlockedByThisController(int touchId)
    {
        return false;
    }
}

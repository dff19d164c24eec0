/*
 * Holds at most one requested pass, kick or tackle for a player until the simulation reports that
 * it can start, then hands it to SimPlayer.AnimAction. Each Set method overwrites whatever was
 * pending and calls parentPlayer.InvokeCancelPendingAction. Update polls every frame. Executing or
 * cancelling sets the action type to None and calls CancelInvokeCancelPendingAction. Initialize
 * must run before Update or any Set method, since all of them use parentPlayer.
 */
using MelviNia.Config;
using UnityEngine;
using MelviNia.GameSimulation;

public class PlayerPendingAction
{
    private UnityPlayer parentPlayer;
    /// <summary>
    /// Only action.action is reset to None; the target fields keep their last values until the next
    /// Set overwrites them.
    /// </summary>
    private PlayerAnimAction action;

    public PlayerPendingAction()
    { }

    public PlayerAnimationActions CurrentActionType
    {
        get
        {
            return action.action;
        }
    }

    public void Initialize(UnityPlayer parentPlayer)
    {
        this.parentPlayer = parentPlayer;
    }

    /// <summary>
    /// Only Pass, Kick and UndefinedTackle are polled; None and any other type leave the action
    /// untouched.
    /// </summary>
    public void Update()
    {
        switch (action.action)
		{
		case PlayerAnimationActions.Pass:
			if (parentPlayer.SimPlayer.CanStartPassAnimActionNow())
				ExecutePendingAction();
			break;
        case PlayerAnimationActions.Kick:
            if (parentPlayer.SimPlayer.CanStartKickAnimActionNow())
                ExecutePendingAction();
            break;
		case PlayerAnimationActions.UndefinedTackle:
			if (parentPlayer.SimPlayer.CanStartTackleAnimActionNow())
				ExecutePendingAction();
			break;
        }
    }

    private void ExecutePendingAction()
    {
        parentPlayer.SimPlayer.AnimAction = action;
        ResetPendingAction();
    }

    /// <summary>
    /// Logs and resets only when something is pending, so cancelling an empty slot does nothing.
    /// </summary>
    public void Cancel()
    {
        if (action.action != PlayerAnimationActions.None)
        {
            UnityLogger.LogS("Cancel Player " + parentPlayer.SimPlayer.ID + " " + action.action + " Pending Actions", SupressedLogConfigKey.ActionCancels);
            ResetPendingAction();
        }
    }

    private void ResetPendingAction()
    {
        action.action = PlayerAnimationActions.None;
        parentPlayer.CancelInvokeCancelPendingAction();
    }

    /// <summary>
    /// Replaces any pending kick or tackle; the target is converted with Helpers.GetVector before
    /// storing.
    /// </summary>
    public void SetPendingPass(Vector3 _targetPosition, SimPlayer passReceiver)
    {
        UnityLogger.LogS("Set Pending Pass in Unity Player", SupressedLogConfigKey.Input);
        action.action = PlayerAnimationActions.Pass;
        action.passReceiver = passReceiver;
        action.passTarget = Helpers.GetVector(_targetPosition);
        OnActionSet();
    }

    public void SetPendingKick(Vector3 _targetPoint)
    {
        UnityLogger.LogS("Set Pending Kick in Unity Player", SupressedLogConfigKey.Input);
        action.action = PlayerAnimationActions.Kick;
        action.kickTarget = Helpers.GetVector(_targetPoint);
        OnActionSet();
    }

    public void SetPendingTackle(UnityPlayer _target)
    {
        UnityLogger.LogS("Set Pending Tackle in Unity Player", SupressedLogConfigKey.Input);
        action.action = PlayerAnimationActions.UndefinedTackle;
        action.tackleTarget = _target.SimPlayer;
        OnActionSet();
    }

    private void OnActionSet()
    {
        parentPlayer.InvokeCancelPendingAction();
    }
}

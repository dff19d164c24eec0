using System;
using UnityEngine;
using MelviNia.GameSimulation;

/// <summary>
/// The local player's control in a match. Each frame it reads the input controllers on its object
/// (keyboard, touch), the joystick and the action buttons, and hands their commands to the local
/// team's active player: moves and switches at once, kicks, passes and tackles through his
/// PlayerPendingAction. Such an action first waits here, up to pendingActionTimeOut seconds, until
/// the active player can take it (a kick or pass needs the ball).
/// </summary>
public class InGameInputManager : MonoBehaviour
{
	/// <summary>
	/// Which commands are accepted.
	/// </summary>
	[Serializable]
	public class CommandFlags
	{
		public bool move = true;
		public bool pass = true;
		public bool kick = true;
		public bool tackle = true;
		public bool switchPlayer = true;
		public bool powerUp = true;
	}

	public float pendingActionTimeOut = 1f;
	public float openPassMinDistance = 2f;
	/// <summary>
	/// How far ahead of the active player a move command aims.
	/// </summary>
	public float moveTargetDistance = 5f;
	public CommandFlags ActiveFlags = new CommandFlags();

	/// <summary>
	/// On-screen stick and buttons (drawn with OnGUI), used when useJoystick is set.
	/// </summary>
	public bool useJoystick;
	public Joystick joystick = new Joystick();
	/// <summary>
	/// Kicks with the ball, tackles the rival who has it otherwise.
	/// </summary>
	public VirtualButton shootButton = new VirtualButton();
	public VirtualButton passButton = new VirtualButton();
	/// <summary>
	/// Optional EZ GUI buttons doing the same as shootButton and passButton.
	/// </summary>
	public UIGamePadButton shootPadButton;
	public UIGamePadButton passPadButton;

	private InputControllerBase[] controllers;
	private PlayerAnimAction pendingAction;
	private float pendingActionTimeLeft;
	private bool[] blockedTouchesThisFrame;
	private bool wasMoving;

	public static InGameInputManager Instance { get; private set; }

	public PlayerAnimAction PendingAction
	{
		get { return pendingAction; }
	}

	/// <summary>
	/// Touches (by index in the touch device) that belong to the UI, the stick or the buttons this
	/// frame, so the controllers must not read them as taps.
	/// </summary>
	public bool[] BlockedTouchesThisFrame
	{
		get { return blockedTouchesThisFrame; }
	}

	public SimTeam LocalPlayerTeam
	{
		get { return MatchGameManager.Instance.PlayerUnityTeam.SimTeam; }
	}

	/// <summary>
	/// Null while the team controller has no active player.
	/// </summary>
	public UnityPlayer ActivePlayer
	{
		get
		{
			SimPlayer active = LocalPlayerTeam.TeamController != null ? LocalPlayerTeam.TeamController.ActivePlayer : null;
			return active != null ? MatchGameManager.Instance.FindPlayer(active.ID) : null;
		}
	}

	void Awake()
	{
		Instance = this;
		controllers = GetComponents<InputControllerBase>();
		blockedTouchesThisFrame = new bool[InputManager.Instance.TouchInputDevice.Touches.Length];
	}

	void Start()
	{
		joystick.Initialize();
		shootButton.Initialize();
		passButton.Initialize();

		InGamePanel hud = MatchGameManager.Instance.GuiManager.InGamePanelManager;
		if (hud != null && hud.skillButton != null)
		{
			hud.skillButton.activationButton.OnPressDelegate = ExecutePowerUp;
		}
	}

	void Update()
	{
		TouchInfo[] touches = InputManager.Instance.TouchInputDevice.Touches;
		bool uiTouched = Helpers.HasUITouched;
		for (int i = 0; i < touches.Length; i++)
		{
			blockedTouchesThisFrame[i] = uiTouched;
			foreach (InputControllerBase controller in controllers)
			{
				blockedTouchesThisFrame[i] |= controller.IsTouchBlockedByThisController(i);
			}
		}

		if (useJoystick)
		{
			joystick.Update();
			shootButton.Update();
			passButton.Update();
			// Touches the stick or the buttons took are theirs, up to the frame they are released.
			for (int i = 0; i < touches.Length; i++)
			{
				blockedTouchesThisFrame[i] |= i == joystick.CurrentMoveFingerId || i == joystick.LastFrameMoveFingerId
					|| shootButton.IsPointInsideButton(touches[i].touchPosition) || passButton.IsPointInsideButton(touches[i].touchPosition);
			}
		}
		for (int i = 0; i < touches.Length; i++)
		{
			blockedTouchesThisFrame[i] |= IsInside(shootPadButton, touches[i]) || IsInside(passPadButton, touches[i]);
		}

		foreach (InputControllerBase controller in controllers)
		{
			controller.UpdateControls();
		}

		UnityPlayer player = ActivePlayer;
		if (player != null && MatchGameManager.Instance.IsInGamePlay && !MatchGameManager.Instance.IsGamePaused)
		{
			ReadCommands(player);
			HandOverPendingAction(player);
			UpdateMovement(player);
		}
	}

	void OnGUI()
	{
		if (useJoystick && MatchGameManager.Instance.IsInGamePlay)
		{
			joystick.Draw();
			shootButton.Draw();
			passButton.Draw();
		}
	}

	public void CancelPendingAction()
	{
		pendingAction.action = PlayerAnimationActions.None;
	}

	private static bool IsInside(UIGamePadButton button, TouchInfo touch)
	{
		return button != null && button.IsPointInsideButton(touch.touchPosition);
	}

	private void ReadCommands(UnityPlayer player)
	{
		bool kick = (useJoystick && shootButton.StartedPressThisFrame) || (shootPadButton != null && shootPadButton.StartedPressThisFrame);
		bool tackle = kick;
		bool pass = (useJoystick && passButton.StartedPressThisFrame) || (passPadButton != null && passPadButton.StartedPressThisFrame);
		bool openPass = false;
		bool powerUp = false;
		UnityPlayer receiver = null;
		UnityPlayer switchTo = null;
		Vector3 openPassPoint = Vector3.zero;

		foreach (InputControllerBase controller in controllers)
		{
			UnityPlayer target;
			Vector3 point;
			kick |= controller.IsKickCommandActive;
			tackle |= controller.IsTackleCommandActive;
			powerUp |= controller.IsPowerUpCommandActive;
			if (controller.IsPassCommandActive(out target))
			{
				receiver = target;
			}
			if (controller.IsOpenPassCommandActive(out point))
			{
				openPass = true;
				openPassPoint = point;
			}
			if (controller.IsSwitchPlayerCommandActive(out target))
			{
				switchTo = target;
			}
		}
		if (pass && receiver == null)
		{
			receiver = GetReceiverAhead(player);
		}

		if (powerUp && ActiveFlags.powerUp)
		{
			ExecutePowerUp();
		}

		PlayerAnimAction action = new PlayerAnimAction();
		SimPlayer ballOwner = MatchGameManager.Instance.GameSim.Ball.Owner;
		if (!player.SimPlayer.HasBall && switchTo != null && ActiveFlags.switchPlayer)
		{
			// Without the ball a tap on a teammate takes control of him rather than passing.
			LocalPlayerTeam.TeamController.TrySetPlayerAsActive(switchTo.SimPlayer);
		}
		else if (!player.SimPlayer.HasBall && tackle && ActiveFlags.tackle && ballOwner != null && ballOwner.SimTeam != LocalPlayerTeam)
		{
			action.action = PlayerAnimationActions.UndefinedTackle;
			action.tackleTarget = ballOwner;
		}
		else if (kick && ActiveFlags.kick)
		{
			action.action = PlayerAnimationActions.Kick;
			action.kickTarget = LocalPlayerTeam.OpponentTeam.OwnGoalPosition;
		}
		else if (receiver != null && ActiveFlags.pass)
		{
			action.action = PlayerAnimationActions.Pass;
			action.passReceiver = receiver.SimPlayer;
		}
		else if (openPass && player.SimPlayer.HasBall && ActiveFlags.pass)
		{
			action.action = PlayerAnimationActions.Pass;
			action.passTarget = Helpers.GetVector(openPassPoint);
		}
		else if (openPass && ActiveFlags.move)
		{
			// Without the ball a tap on the field sends the player there.
			player.GoTowardPoint(openPassPoint);
		}

		if (action.action != PlayerAnimationActions.None)
		{
			pendingAction = action;
			pendingActionTimeLeft = pendingActionTimeOut;
		}
	}

	/// <summary>
	/// Gives the waiting action to the active player once he can take it, or drops it on time-out.
	/// </summary>
	private void HandOverPendingAction(UnityPlayer player)
	{
		if (pendingAction.action == PlayerAnimationActions.None)
		{
			return;
		}
		pendingActionTimeLeft -= Time.deltaTime;
		if (pendingActionTimeLeft < 0f)
		{
			CancelPendingAction();
			return;
		}

		SimPlayer receiver = pendingAction.passReceiver;
		switch (pendingAction.action)
		{
		case PlayerAnimationActions.Kick:
			if (!player.SimPlayer.HasBall)
				return;
			player.PendingAction.SetPendingKick(Helpers.GetVector3(pendingAction.kickTarget));
			break;
		case PlayerAnimationActions.Pass:
			if (!player.SimPlayer.HasBall || receiver == player.SimPlayer)
				return;
			player.PendingAction.SetPendingPass(Helpers.GetVector3(receiver != null ? receiver.BasePosition : pendingAction.passTarget), receiver);
			break;
		case PlayerAnimationActions.UndefinedTackle:
			player.PendingAction.SetPendingTackle(MatchGameManager.Instance.FindPlayer(pendingAction.tackleTarget.ID));
			break;
		}
		CancelPendingAction();
	}

	private void UpdateMovement(UnityPlayer player)
	{
		Vector3 dir = Vector3.zero;
		foreach (InputControllerBase controller in controllers)
		{
			dir += controller.MovePlayerDir;
		}
		if (useJoystick)
		{
			// The stick reads in GUI axes (y down). As with the arrow keys, screen up is -x on the
			// field and screen right is +z.
			dir += new Vector3(joystick.CurrentValue.y, 0f, joystick.CurrentValue.x);
		}

		bool moving = dir != Vector3.zero && ActiveFlags.move;
		// A move would cancel an action waiting on the player, so it holds until that has started.
		if (moving && player.PendingAction.CurrentActionType == PlayerAnimationActions.None)
		{
			player.GoTowardPoint(player.transform.position + dir.normalized * moveTargetDistance);
		}
		else if (wasMoving && !moving)
		{
			player.SimPlayer.BotController.ReturnToAutoMovement();
		}
		wasMoving = moving;
	}

	private void ExecutePowerUp()
	{
		// Fires the selected power-up, which is then used up.
		if (MatchGameManager.Instance.MatchSim.CanPowerUpsBeExecutedNow)
		{
			LocalPlayerTeam.TryExecutePowerUp();
		}
	}

	/// <summary>
	/// The teammate nearest in angle to the move direction (or the passer's facing), within 90
	/// degrees.
	/// </summary>
	private UnityPlayer GetReceiverAhead(UnityPlayer passer)
	{
		UnityPlayer best = null;
		float bestAngle = 90f;
		Vector3 dir = passer.transform.forward;
		if (useJoystick && joystick.CurrentValue != Vector2.zero)
		{
			dir = new Vector3(joystick.CurrentValue.y, 0f, joystick.CurrentValue.x);
		}
		foreach (UnityPlayer p in MatchGameManager.Instance.Players)
		{
			float angle = Vector3.Angle(p.transform.position - passer.transform.position, dir);
			if (p != passer && !Helpers.IsRivalPlayer(p) && angle < bestAngle)
			{
				bestAngle = angle;
				best = p;
			}
		}
		return best;
	}
}

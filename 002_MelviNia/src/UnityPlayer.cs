/*
 * Presents one simulated player in the scene and keeps it in step with the simulation. Each Update
 * copies the simulation's position and facing onto the parent transform. When the simulation
 * raises a new animation action, Update also turns the player to face a target and starts a
 * matching clip. LateUpdate then reads the clip's root motion through RootMotionController and
 * feeds it back to the simulation. Animation events call into the simulation at key moments of the
 * clip. AnimFinish, reached from Invoke or a coroutine, clears the action so the next one can
 * start. OnActivated must run before any action starts, because that path uses the animation
 * manager without a null check.
 */
using System.Collections;
using MelviNia.Maths;
using UnityEngine;
using MelviNia.GameSimulation;
using MelviNia.Config;

public class UnityPlayer : MonoBehaviour
{
	SimPlayer simPlayer;
	PlayerTrailFx playerTrailFx;
	Transform ballBoneTransform;
	AnimationManager animationManager;
	RootMotionController rootMotionController;
	PlayerPendingAction pendingAction = new PlayerPendingAction();
	/// <summary>
	/// Action whose clip is playing. While it is not None, UpdateActionAnimation starts nothing
	/// new. Playback start sets it and AnimFinish resets it.
	/// </summary>
	PlayerAnimationActions lastAnimAction =  PlayerAnimationActions.None;
	/// <summary>
	/// Sum of the negated root-motion deltas since the current clip started. Each playback start
	/// resets it, and every LateUpdate adds it to the ball bone.
	/// </summary>
	Vector3 rootMotionBallPosCorrection;
	UnityPowerUp lastPowerUp = null;
	public GroundIndicator groundIndicator;
	public PlayerActionIndicator actionIndicator;
	/// <summary>
	/// Time stamp of the newest looped playback. An older coroutine that sees a different value
	/// stops without touching the animation.
	/// </summary>
	float lastLoopedAnimPlaybackStartTime;
    GameObject tackleFxPrefab;
    float tackleFxDuration;
    /// <summary>
    /// Ball velocity as seen at the end of the previous UpdateActionAnimation call.
    /// </summary>
    Vector lastFrameBallVelocity = new Vector();
	
	void Awake() 
	{
		ballBoneTransform =  transform.Find("Pos_Ball");
		
		if (ballBoneTransform == null) 
		{
			Debug.LogError("Ball Bone Transform not found");
		}
		
		rootMotionController = new RootMotionController(transform.Find("Bip01"));
        // Only translation is extracted; the bone keeps its animated rotation, and the facing
        // comes from the simulation.
        rootMotionController.RootRotationEnabled = false;
        pendingAction.Initialize(this);
	}
	
	public SimPlayer SimPlayer
	{
		get 
		{
			return simPlayer; 
		}
		set 
		{
			simPlayer = value;
			// OnRemovedFromTeam tears this view down when the simulation removes the player.
			simPlayer.RemovedFromTeamEvent += OnRemovedFromTeam;

            // only create these indicator for player team, don't create for ai team because they take a loot of resources
			if (simPlayer.SimTeam.Side == TeamSides.PlayerTeam)
			{
                CreateActionIndicator();
                CreateGroundIndicator();
			}
		}
	}
	
	public PlayerTrailFx TrailFx
	{
		get { return playerTrailFx; }
		// The outgoing effect is switched off before being replaced; assigning null only switches
		// the current one off.
		set
		{
			if (playerTrailFx != null)
			{
				playerTrailFx.IsEnabled = false;
			}
			playerTrailFx = value;
            if (playerTrailFx != null)
            {  
                playerTrailFx.Owner = this;
                playerTrailFx.IsEnabled = true;
            }
		}
	}

    public Transform BallBoneTransform
    {
        get { return ballBoneTransform; }
    }

    public PlayerPendingAction PendingAction
    {
        get { return pendingAction; }
    }

    public bool IsEnabledForTutorial
    {
        get { return !simPlayer.Collider.IsAsleep; }
    }

    void CreateGroundIndicator()
    {
        GameObject go = (GameObject)Object.Instantiate(MatchGameManager.Instance.IndicatorManager.groundIndicatorPrefab);
        // Parented to the player so it follows it; the action indicator below is left unparented.
        go.transform.parent = transform;
        this.groundIndicator = go.GetComponent<GroundIndicator>();
        this.groundIndicator.FromPlayer = this;
        this.groundIndicator.ToPosition = Vector3.zero;
        this.groundIndicator.ToPlayer = null;
    }

    void CreateActionIndicator()
    {
        GameObject go = (GameObject)Object.Instantiate(MatchGameManager.Instance.IndicatorManager.playerIndicatorPrefab);
        this.actionIndicator = go.GetComponent<PlayerActionIndicator>();
        this.actionIndicator.FromPlayer = this;
    }

    public GameObject TackleFxPrefab
    {
        get { return tackleFxPrefab; }
    }

    public void SetTackleFxPrefab(GameObject prefab, float duration)
    {
        this.tackleFxPrefab = prefab;
        this.tackleFxDuration = duration;

        // Each prefab is registered once. The second argument is three quarters of the duration,
        // truncated, with a minimum of 1: 4 seconds gives 3, 2 gives 1, and 0.5 gives 1.
        if (!MatchGameManager.Instance.ResourcePool.ContainsOriginalObject(this.tackleFxPrefab))
        {
            MatchGameManager.Instance.ResourcePool.AddResource(this.tackleFxPrefab,
                                                               Mathf.Max((int)(duration * 0.75f), 1));
        }
    }

    void Update()
    {
		// Nothing runs until a SimPlayer is assigned, and nothing runs in the tutorial state.
		if(simPlayer != null && MatchGameManager.Instance.GameState != MelviNia.GameController.GameState.Tutorial)
		{
        	if (this.animationManager != null)
            {
                this.animationManager.Update();
            }

            UpdatePowerUp();

            // In goal state the simulation stops driving the transform, and no new action clip
            // starts.
            if (!MatchGameManager.Instance.InGoalState)
            {
                transform.parent.position = Helpers.GetVector3(simPlayer.BasePosition);
                // FaceDirection is a yaw in degrees about the up axis; LookAtPoint and LookAtDir
                // write it before a clip starts.
                transform.parent.rotation = Quaternion.Euler(0, simPlayer.FaceDirection, 0);
                
                pendingAction.Update();
                
                UpdateActionAnimation();
            }
		}
    }

    /// <summary>
    /// Keeps lastPowerUp matched to the simulation's current power-up. The same simulated instance
    /// keeps its view object, a different one is looked up by type, and none clears it. On a
    /// change, the old view is deactivated before the new one is activated, so at most one view is
    /// applied to this player at a time.
    /// </summary>
    private void UpdatePowerUp()
    {
        UnityPowerUp newPowerUp;
        if (simPlayer.CurrentPowerUp != null)
        {
            if (this.lastPowerUp != null && simPlayer.CurrentPowerUp == this.lastPowerUp.SimPowerUp)
            {
                newPowerUp = this.lastPowerUp;
            }
            else
            {
                newPowerUp = MatchGameManager.Instance.GetPowerUp(simPlayer.CurrentPowerUp.Type);
            }
        }
        else
        {
            newPowerUp = null;
        }

        if (lastPowerUp != newPowerUp)
        {
            if (lastPowerUp != null)
            {
                lastPowerUp.OnDeactivatedOnPlayer(this);
            }
            lastPowerUp = newPowerUp;
            if (newPowerUp != null)
            {
                newPowerUp.OnActivatedOnPlayer(this);
            }
        }
    }
	
	/// <summary>
	/// Receiver side of a tackle. The tackler calls it with the index it picked, so both clips come
	/// from the same table entry. The receiver's own simulated action picks the table: a draw uses
	/// the draw table, a dribble win uses the lose table, and a dribble lose uses the win table
	/// plus a boo. If that action is None or a clip is already running, nothing happens.
	/// </summary>
	public void SetDribbleAnimation(int animIndex)
	{
        if (this.simPlayer.AnimAction.action != MelviNia.GameSimulation.PlayerAnimationActions.None &&
            this.lastAnimAction == MelviNia.GameSimulation.PlayerAnimationActions.None)
        {
            switch (this.simPlayer.AnimAction.action)
            {
                case MelviNia.GameSimulation.PlayerAnimationActions.DribbleDraw:
                    PlayActionAnimation(this.animationManager.Data.drawTackleAnimNames[animIndex].receiverAnimName);
                    break;
                case MelviNia.GameSimulation.PlayerAnimationActions.DribbleWin:
                    PlayActionAnimation(this.animationManager.Data.loseTackleAnimNames[animIndex].receiverAnimName);
                    break;
                case MelviNia.GameSimulation.PlayerAnimationActions.DribbleLose:
                    MatchGameManager.Instance.SoundContainer.boo.Play(MatchGameManager.Instance.EventAudioSource);
                    PlayActionAnimation(this.animationManager.Data.winTackleAnimNames[animIndex].receiverAnimName);
                    break;
            }
        }
	}


    /// <summary>
    /// Normal kicks face the target and play the single kick clip. Special kicks pick a random
    /// entry; entries flagged invertLookAt face along the direction from the target to the player,
    /// away from the target.
    /// </summary>
    private void PlayKickAnim()
    { 
        if (!this.simPlayer.AnimAction.isSpecialKick)
        {
            LookAtPoint(this.simPlayer.AnimAction.kickTarget);

            PlayActionAnimation(this.animationManager.Data.KickAnimName);
        }
        else
        {
            int animIndex = Random.Range(0, this.animationManager.Data.specialKickAnimInfo.Length);
            if (!this.animationManager.Data.specialKickAnimInfo[animIndex].invertLookAt)
            {
                LookAtPoint(this.simPlayer.AnimAction.kickTarget);
            }
            else
            {
                LookAtDir(this.simPlayer.Position - this.simPlayer.AnimAction.kickTarget);
            }
            PlayActionAnimation(this.animationManager.Data.specialKickAnimInfo[animIndex].name);
        }
    }
	
    /// <summary>
    /// Starts a clip only on the first frame the simulation reports an action while none is
    /// playing; later frames are ignored because playback sets lastAnimAction. Each case sets the
    /// facing before its clip, because starting playback captures FaceDirection as the root-motion
    /// rotation.
    /// </summary>
    void UpdateActionAnimation()
    {
        if (this.simPlayer.AnimAction.action != MelviNia.GameSimulation.PlayerAnimationActions.None &&
            this.lastAnimAction == MelviNia.GameSimulation.PlayerAnimationActions.None)
        {
            UnityPlayer receiverPlayer = null;
            int animIndex = 0;
            switch (this.simPlayer.AnimAction.action)
            {
                case MelviNia.GameSimulation.PlayerAnimationActions.Pass:
                    LookAtPoint(this.simPlayer.AnimAction.passTarget);

                    PlayActionAnimation(this.animationManager.Data.PassAnimName);
                    break;
                case MelviNia.GameSimulation.PlayerAnimationActions.Kick:
                    PlayKickAnim();
                    break;
                case MelviNia.GameSimulation.PlayerAnimationActions.TackleDraw:
                    LookAtPoint(this.simPlayer.AnimAction.tackleTarget.BasePosition);
                    // Random.Range with ints excludes the upper bound, so the index covers the
                    // whole table.
                    animIndex = Random.Range(0, animationManager.Data.drawTackleAnimNames.Length);
                    PlayActionAnimation(this.animationManager.Data.drawTackleAnimNames[animIndex].executerAnimName);

                    // The tackled player plays its clip from the same table index. A target that
                    // FindPlayer does not return gets no reaction clip.
                    receiverPlayer =
                        MatchGameManager.Instance.FindPlayer(this.simPlayer.AnimAction.tackleTarget.ID);
                    if (receiverPlayer != null)
                    {
                        receiverPlayer.SetDribbleAnimation(animIndex);
                    }
                    break;
                case MelviNia.GameSimulation.PlayerAnimationActions.TackleWin:
                    LookAtPoint(this.simPlayer.AnimAction.tackleTarget.BasePosition);
                    animIndex = Random.Range(0, animationManager.Data.winTackleAnimNames.Length);

                    PlayActionAnimation(this.animationManager.Data.winTackleAnimNames[animIndex].executerAnimName);	

                    receiverPlayer =
                        MatchGameManager.Instance.FindPlayer(this.simPlayer.AnimAction.tackleTarget.ID);
                    if (receiverPlayer != null)
                    {
                        receiverPlayer.SetDribbleAnimation(animIndex);
                    }
                    break;
                case MelviNia.GameSimulation.PlayerAnimationActions.TackleLose:
                    LookAtPoint(this.simPlayer.AnimAction.tackleTarget.BasePosition);
                    animIndex = Random.Range(0, animationManager.Data.loseTackleAnimNames.Length);

                    PlayActionAnimation(this.animationManager.Data.loseTackleAnimNames[animIndex].executerAnimName);

                    receiverPlayer =
                        MatchGameManager.Instance.FindPlayer(this.simPlayer.AnimAction.tackleTarget.ID);
                    if (receiverPlayer != null)
                    {
                        receiverPlayer.SetDribbleAnimation(animIndex);
                    }
                    break;
                // With nobody to react, the tackler plays a lose-table clip and keeps its current
                // facing.
                case MelviNia.GameSimulation.PlayerAnimationActions.TackleWithoutReceiver:
                    animIndex = Random.Range(0, this.animationManager.Data.loseTackleAnimNames.Length);

                    PlayActionAnimation(this.animationManager.Data.loseTackleAnimNames[animIndex].executerAnimName);
                    break;
                case MelviNia.GameSimulation.PlayerAnimationActions.ShotBlockWin:
                    // Win cases face against the velocity stored at the previous call. Draw cases
                    // face along the current velocity, and lose cases face against it.
                    LookAtDir(-this.lastFrameBallVelocity);

                    PlayActionAnimation(this.animationManager.Data.winShotBlockAnimName);
                    break;
                case MelviNia.GameSimulation.PlayerAnimationActions.ShotBlockDraw:
                    LookAtDir(MatchGameManager.Instance.GameSim.Ball.Velocity);

                    PlayActionAnimation(this.animationManager.Data.drawShotBlockAnimName);
                    break;
                case MelviNia.GameSimulation.PlayerAnimationActions.ShotBlockLose:
                    LookAtDir(-MatchGameManager.Instance.GameSim.Ball.Velocity);

                    PlayActionAnimation(this.animationManager.Data.lostShotBlockAnimName);
                    break;
                case MelviNia.GameSimulation.PlayerAnimationActions.PassBlockWin:
                    LookAtDir(-this.lastFrameBallVelocity);

                    PlayActionAnimation(this.animationManager.Data.winPassBlockAnimName);
                    break;
                case MelviNia.GameSimulation.PlayerAnimationActions.PassBlockDraw:
                    LookAtDir(MatchGameManager.Instance.GameSim.Ball.Velocity);

                    PlayActionAnimation(this.animationManager.Data.drawPassBlockAnimName);
                    break;
                case MelviNia.GameSimulation.PlayerAnimationActions.PassBlockLose:
                    LookAtDir(-MatchGameManager.Instance.GameSim.Ball.Velocity);

                    PlayActionAnimation(this.animationManager.Data.lostPassBlockAnimName);
                    break;
                case MelviNia.GameSimulation.PlayerAnimationActions.Slip:
                    PlayActionAnimation(this.animationManager.Data.slipAnimName);
                    break;
                case MelviNia.GameSimulation.PlayerAnimationActions.Knocked:
                    // Knocked plays a start, loop and end sequence through the coroutine overload
                    // instead of a single timed clip.
                    StartCoroutine(PlayActionAnimation(PlayerAnimationActions.Knocked, this.animationManager.Data.knockedAnimInfo));
                    break;
                case MelviNia.GameSimulation.PlayerAnimationActions.GoldenGoal:
                    LookAtPoint(this.simPlayer.AnimAction.kickTarget);

                    this.PlayActionAnimation(this.animationManager.Data.goldenGoalAnimName);	
                    break;
            }
        }

        // Stored on every call, even when nothing starts, so the next call sees this frame's
        // velocity.
        this.lastFrameBallVelocity = MatchGameManager.Instance.GameSim.Ball.Velocity;
    }

    void LateUpdate()
    {
        if (this.rootMotionController.IsEnabled)
        {
            Vector3 deltaMove = new Vector3();
            Quaternion deltaRotation = new Quaternion();
            this.rootMotionController.ExtractRootMotion(out deltaMove, out deltaRotation);

            // The simulation moves only while the custom clip has full weight. During a blend the
            // delta is still consumed but not applied.
            if (this.animationManager.CurrentCustomAnimWeight == 1)
            {
                // With root rotation turned off in Awake, the delta rotation is identity, so this
                // angle is 0.
                float angleDelta = deltaRotation.eulerAngles.y;

                simPlayer.MoveByRootMotion(Helpers.GetVector(deltaMove), angleDelta);
            }

            // member rootMotionBallPosCorrection is calculated because the bone of ball is not the root bone
            // so the root bone stays in the same place while the player move
            // but the ball will move since it is annoying
            // we need to minus the delta position to make the ball still in the middle of the player's feet
            rootMotionBallPosCorrection -= deltaMove;

            // Example: deltas of 0.2 and then 0.3 along one axis give corrections of -0.2 and then
            // -0.5, offsetting the total distance reported since the clip started.
            this.ballBoneTransform.position += this.rootMotionBallPosCorrection;			
        }
    }
	
	/// <summary>
	/// Builds multi-line text about simulation, bot, animation and skill state. Bot lines appear
	/// only when a BotController exists; without a SimPlayer, only a notice is returned.
	/// </summary>
	public string GetStateDebugString()
	{
		string stateString = string.Empty;
		
		if(simPlayer != null)
		{
			stateString += "\nAvatar ID: " + simPlayer.UserID;
			stateString += "\nPosition: " + simPlayer.Position.x + ", " + simPlayer.Position.y + ", " + simPlayer.Position.z;
			stateString += "\nDirection: " + simPlayer.FaceDirection ;
			stateString += "\nCurrent Velocity: " + simPlayer.Velocity;
			stateString += "\nCurrent Speed: " + simPlayer.Velocity.Size;
			stateString += "\nCurrent max Speed: " + simPlayer.CurrentMaxSpeed;
			stateString += "\nMovement blocked time: " + simPlayer.MovementBlockedTime;
            stateString += "\nCurrent special movement: " + (simPlayer.CurrentPowerUp != null ? simPlayer.CurrentPowerUp.ToString() : "(none)");
            stateString += "\nCurrent special move time left: " + simPlayer.CurrentPowerUpTimeLeft;

			stateString += "\n";
			
			if (simPlayer.BotController != null)
			{
				stateString += "\nMovemnet Type: " + simPlayer.BotController.MovementType;
				stateString += "\nAutoMovementBehavior: " + simPlayer.BotController.AutoMoveBehavior;
				stateString += "\nFormationPositionCenter: " + simPlayer.BotController.FormationPositionCenter;
				stateString += "\nMove target: " + simPlayer.BotController.MovementTarget;
                stateString += "\nChased player: " + (simPlayer.BotController.ChasedPlayer != null ? simPlayer.BotController.ChasedPlayer.ID.ToString() : "null");
                stateString += "\nIs in short run mode: " + simPlayer.BotController.IsInShortRunMode;
			}
			
			stateString += "\n";
			
			stateString += "\nCurrent Anim action: " + simPlayer.AnimAction.action;
			stateString += "\nIs Root Motion Active: " + rootMotionController.IsEnabled;
			stateString += "\nPending Anim Action: " + pendingAction.CurrentActionType;
			stateString += "\nInput Pending Action: " + InGameInputManager.Instance.PendingAction.action;
			
			stateString += "\n";
			
			stateString += "\nShooting Level: " + SimPlayer.Skills.shooting ;
			stateString += "\nPassing Level: " + SimPlayer.Skills.passing ;
			stateString += "\nDribbling Level: " + SimPlayer.Skills.dribbling ;
			stateString += "\nSpeed Level: " + SimPlayer.Skills.speed ;
			stateString += "\nDefend Level: " + SimPlayer.Skills.defense ;
			stateString += "\nAverage Level: " + SimPlayer.Skills.AveragePoints ;
		}
		else
		{
			stateString += "\nSimPlayer not asigned yet.";
		}
		
		return stateString;
	}
	
	public void GoTowardPoint(Vector3 _point)
	{
        UnityLogger.LogS("Go Toward Point " + _point + " in Unity Player",
                         SupressedLogConfigKey.Input);

		// The point is converted to the simulation's vector type; any pending action is cancelled
		// after the move is issued.
		this.simPlayer.BotController.GoTowardPoint(Helpers.GetVector(_point));
		
		CancelPendingAction();
	}

	#region Animation

	/// <summary>
	/// Cancels the scheduled AnimFinish and runs it at once, which resets the simulated action and
	/// the root motion, then stops the clip. The name matches the one passed to Invoke in
	/// PlayActionAnimation.
	/// </summary>
	void StopAnimation()
	{
		if (IsInvoking(Helpers.NameOf(new System.Action(AnimFinish))))
		{
			CancelInvoke(Helpers.NameOf(new System.Action(AnimFinish)));
		}
		
		AnimFinish();
		animationManager.StopCustomAnim();
	}
	
	void LookAtPoint(Vector point)
	{
		// Only the horizontal part counts. A squared length up to 0.00001, about 0.003 units,
		// counts as no direction and leaves the facing unchanged; a target at the player's own
		// position falls in this case.
		Vector2D vec =  (point - simPlayer.BasePosition).ToVector2D();
		if (vec.SizeSq > 0.00001f) 
		{
			simPlayer.FaceDirection = vec.ToYawAngle();
		}
	}

    void LookAtDir(Vector dir)
    {
        Vector2D dir2 = dir.ToVector2D();
        if (dir2.SizeSq > 0.00001f)
        {
            simPlayer.FaceDirection = dir2.ToYawAngle();
        }
    }

	#region Animation
	
	/// <summary>
	/// Plays optional start, loop and end clips in turn, then calls AnimFinish. Before the loop,
	/// end and finish steps, it checks that the simulation still reports the same action and that
	/// no newer looped playback has replaced the time stamp; if either check fails, it stops
	/// without finishing. An empty name skips that phase. The start and end waits use the clip
	/// length, and the loop wait uses loopDuration.
	/// </summary>
	IEnumerator PlayActionAnimation(PlayerAnimationActions action, LoopedAnimInfo loopedAnim)
	{
		lastLoopedAnimPlaybackStartTime = Time.time;
		float instanceStartTime = lastLoopedAnimPlaybackStartTime;
		
		// Called before the first clip here; the single-clip overload calls it after starting its
		// clip.
		OnActionAnimPlaybackStarted();
		
		if (loopedAnim.startAnimName != string.Empty)
		{	
			animationManager.PlayCustomAnim(loopedAnim.startAnimName, 0f);
			yield return new WaitForSeconds(animation[loopedAnim.startAnimName].length);
		}
		
		if (this.simPlayer.AnimAction.action == action &&
			instanceStartTime == lastLoopedAnimPlaybackStartTime && loopedAnim.loopAnimName != string.Empty)
		{
			this.animationManager.PlayCustomAnim(loopedAnim.loopAnimName, 0f);	
			yield return new WaitForSeconds(loopedAnim.loopDuration);	
		}
		
		if (this.simPlayer.AnimAction.action == action &&
			instanceStartTime == lastLoopedAnimPlaybackStartTime && loopedAnim.endAnimName != string.Empty)
		{	
			this.animationManager.PlayCustomAnim(loopedAnim.endAnimName, 0f);
			yield return new WaitForSeconds(animation[loopedAnim.endAnimName].length);	
		}
		
		if (this.simPlayer.AnimAction.action == action &&
			instanceStartTime == lastLoopedAnimPlaybackStartTime)
		{
			this.AnimFinish();	
		}
	}
	
	void PlayActionAnimation(string _animationName)
	{
        this.animationManager.PlayCustomAnim(_animationName);
        // Schedules AnimFinish after the clip's length in seconds; StopAnimation withdraws that
        // call by the same name.
        Invoke(Helpers.NameOf(new System.Action(AnimFinish)), this.animation[_animationName].length);

        OnActionAnimPlaybackStarted();
	}
	
	void OnActionAnimPlaybackStarted()
	{
		// Captures the current facing as the root-motion frame. It also clears the ball correction
		// and marks the action as started, so UpdateActionAnimation will not start it again.
		this.rootMotionController.Enable(Quaternion.AngleAxis(this.simPlayer.FaceDirection, Vector3.up));
		this.rootMotionBallPosCorrection = new Vector3(0f, 0f, 0f);
		
        this.lastAnimAction = this.simPlayer.AnimAction.action;
	}
	
	/// <summary>
	/// Animation events, make sure their signatures don't change because they are accessed dyniamically from the animation data
	/// </summary>
	void AnimEvent_Pass()
	{
		UnityLogger.LogS("Execute Pass AnimEvent at Unity Player", SupressedLogConfigKey.Animations);
        simPlayer.DoPass();
	}
	
	void AnimEvent_Kick()
	{
		UnityLogger.LogS("Execute Kick AnimEvent at Unity Player", SupressedLogConfigKey.Animations);
        simPlayer.DoKick();
	}
	
	void AnimEvent_Tackle()
	{
		UnityLogger.LogS("Execute Tackle AnimEvent at Unity Player", SupressedLogConfigKey.Animations);
        simPlayer.DoTackle();

        if (tackleFxPrefab != null)
        {
            // The dust effect comes from the pool, is placed at the ball's ground point, and is
            // handed back with tackleFxDuration as the delay.
            GameObject go = (GameObject)MatchGameManager.Instance.ResourcePool.GetInstance(tackleFxPrefab);
	
            Vector3 pos = MatchGameManager.Instance.Ball.transform.position;
            pos.y = 0; // use root position with make dust at the ball but little underneath it
            go.transform.position = pos;
            
            MatchGameManager.Instance.ResourcePool.FreeInstance(tackleFxPrefab, go, tackleFxDuration);
        }
	}
	
	void AnimEvent_Divert()
	{
		UnityLogger.LogS("Execute Divert AnimEvent at Unity Player", SupressedLogConfigKey.Animations);
	}

	void AnimEvent_Ended()
	{
		//nothing to do here since invoke is used
	}

	void AnimEvent_Sound(AudioClip _clip)
	{
		// Uses the AudioSource added in OnActivated; its clip is replaced, so a new sound cuts off
		// the previous one.
		AudioSource source = audio;
		source.clip = _clip;
		source.spread = 5f;
		source.minDistance = 10f;
		source.Play();
	}

    void AnimEvent_SetCameraIndex(int index)
    {
        MatchGameManager.Instance.CameraManager.SpecialKickCamera.SetTake(this, index);
    }

    void AnimEvent_Pause(string name)
    {
        UnityLogger.LogS("Execute Pause", SupressedLogConfigKey.Animations);
        MatchGameManager.Instance.StartSpecialKickTimePauseFx(name);
    }

	/// <summary>
	/// Returns at once without a simulation player. Otherwise it clears the simulated action,
	/// restores the root bone through Disable, and resets lastAnimAction so the next action can
	/// start.
	/// </summary>
	void AnimFinish()
	{
		if(simPlayer == null) return;
		UnityLogger.LogS("Execute End AnimEvent at Unity Player", SupressedLogConfigKey.Animations);
		simPlayer.SetAnimActionToNone();
		rootMotionController.Disable();
        lastAnimAction = PlayerAnimationActions.None;
	}
	#endregion

	/// <summary>
	/// A negative x marks that the original scale has not been captured yet.
	/// </summary>
	Vector3 originalSize = new Vector3(-1,-1,-1);

	/// <summary>
	/// Only the first call captures the original scale, so factors compound: 2 then 2 gives four
	/// times the size, while RestoreSize returns to the size before the first call. A ball parented
	/// to the ball bone is detached for the scale change and reattached after, so its own scale
	/// stays the same.
	/// </summary>
	public void ChangeSize(float sizeFactor)
	{
		if (originalSize.x < 0)
		{
			originalSize = transform.localScale;
		}

		// should return ball, because characters scale will be changed
		bool holdingBall = false;
		if (MatchGameManager.Instance.Ball.transform.parent == this.ballBoneTransform)
		{
			MatchGameManager.Instance.Ball.transform.parent = null;
			holdingBall = true;
		}
		
		transform.localScale *= sizeFactor; 

		if (holdingBall)
		{
			MatchGameManager.Instance.Ball.transform.parent = this.ballBoneTransform;
		}
	}
	
	public void RestoreSize()
	{
		bool holdingBall = false;
		if (MatchGameManager.Instance.Ball.transform.parent == this.ballBoneTransform)
		{
			MatchGameManager.Instance.Ball.transform.parent = null;
			holdingBall = true;
		}

		transform.localScale = originalSize;
		
		if (holdingBall)
		{
			MatchGameManager.Instance.Ball.transform.parent = this.ballBoneTransform;
		}
	}

    /// <summary>
    /// Stops any action clip first. The celebrating player's parent moves to the world origin with
    /// no rotation, and the method returns the celebration clip. Any other player is hidden, and
    /// the method returns null.
    /// </summary>
    public AnimationClip StartCelebrationCinematic(bool isThisPlayerCelebrating)
    {
        StopAnimation();

        if (isThisPlayerCelebrating)
        {
            this.transform.parent.position = Vector3.zero;
            this.transform.parent.rotation = Quaternion.identity;
            return this.animationManager.PlayCelebrationAnim();
        }
        else
        {
            SetVisibility(false);
            return null;
        }
    }

    public void EndCelebrationCinematic()
    {
        StopAnimation();
        SetVisibility(true);
    }

    void SetVisibility(bool visible)
    {
        // Only Renderer components under this object are switched; the objects themselves stay
        // active.
        Component[] renderers = GetComponentsInChildren(typeof(Renderer));

        foreach (Renderer renderer in renderers)
        {
            renderer.enabled = visible;
        }
    }
    
    public void OnActivated()
    {
        this.animationManager = new AnimationManager(GetComponent<Animation>(), this);
        
        // This source serves AnimEvent_Sound; linear rolloff lowers the volume in a straight line
        // with distance.
        gameObject.AddComponent<AudioSource>();
        audio.rolloffMode = AudioRolloffMode.Linear;
    }
    	
	#endregion

    /// <summary>
    /// Hides or shows the renderers and puts the collider to sleep when disabling;
    /// IsEnabledForTutorial reads the same flag.
    /// </summary>
    public void EnableForTutorial(bool enable)
    {
        SetVisibility(enable);
        simPlayer.Collider.IsAsleep = !enable;
    }

    /// <summary>
    /// Detaches a held ball and resyncs the power-up view. It ends a special-kick pause focused on
    /// this player and clears the trail through its setter. It then deactivates the parent object
    /// that carries this view.
    /// </summary>
    public void OnRemovedFromTeam(SimTeam oldTeam)
    {
        if (MatchGameManager.Instance.Ball.transform.parent == this.ballBoneTransform)
        {
            MatchGameManager.Instance.Ball.transform.parent = null;
        }

        UpdatePowerUp();

        if (MatchGameManager.Instance.CameraManager.SpecialKickCamera.Player == this)
        {
            MatchGameManager.Instance.EndSpecialKickTimePauseFx();
        }

        this.TrailFx = null;
        MatchGameManager.Instance.RemovePlayerFromGame(this);
        gameObject.transform.parent.gameObject.SetActive(false);
    }

    public void InvokeCancelPendingAction()
    {
        // Schedules CancelPendingAction after the input manager's timeout.
        // CancelInvokeCancelPendingAction withdraws it by the same name; calling
        // CancelPendingAction directly does not.
        this.Invoke(Helpers.NameOf(new System.Action(this.CancelPendingAction)), InGameInputManager.Instance.pendingActionTimeOut);
    }

    public void CancelInvokeCancelPendingAction()
    {
        this.CancelInvoke(Helpers.NameOf(new System.Action(this.CancelPendingAction)));
    }

    public void CancelPendingAction()
    {
        this.pendingAction.Cancel();
    }
}

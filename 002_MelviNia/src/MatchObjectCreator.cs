using MelviNia.Config;
using GameData;
using MelviNia.GameSimulation;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A helper class to create the avatars and star the gameball.
/// </summary>
[System.Serializable]
public class MatchObjectCreator
{
    /// <summary>
    /// Invoked when all the avatars are sucessfully created.
    /// </summary>
    public Action ObjectsCreated;

    /// <summary>
    /// Called when an error has occured creating an avatar.
    /// </summary>
    public Action<string> ObjectCreationFailed;

    /// <summary>
    /// The state of the creation proccess.
    /// </summary>
    private ObjectCreationSteps currentCreationStep;

    /// <summary>
    /// the local player track so we can create the right avatars on each team in order.
    /// </summary>
    private int currentLocalPlayer;

    /// <summary>
    /// The rival player track so we can create the right avatars on each team in order
    /// </summary>
    private int currentRivalPlayer;

    /// <summary>
    /// The FieldInfo for the match.
    /// </summary>
    private FieldInfo fieldInfo;

    /// <summary>
    /// The holder for the avatar objects and the soccer ball.
    /// </summary>
    private MatchObjects objects = new MatchObjects();

    /// <summary>
    /// Just a debug timer to track the time to create objects.
    /// </summary>
    private float startedToCreateTime;
    private float lastTimerChecked;

    /// <summary>
    /// Returns the match objects which contains the ball and the teamavatars
    /// </summary>
    public MatchObjects Objects
    {
        get
        {
            return this.objects;
        }
    }

    /// <summary>
    /// Returns the level loader's percent loading completed
    /// </summary>
    public float LoadingPct
    {
        get
        {
            // The progress is the step's enum value divided by 3: value 2 gives about 0.67, and
            // value 3 gives 1.
            return (int)this.currentCreationStep / 3.0f; // Where 3 is one less then the ObjectCreationSteps #; 
        }
    }

    /// <summary>
    /// Return if we are creating objects or not.
    /// </summary>
    public bool IsCreatingObjects
    { 
        get
        {
            // This is false before the first step and again after OnCreationFinished resets the
            // step to None, so late avatar failures are ignored.
            return
                currentCreationStep != ObjectCreationSteps.None &&
                currentCreationStep != ObjectCreationSteps.LastStep;
        }
    }
        
    /// <summary>
    /// This information is pasted to the creator by level being loaded, typically the matchStartManager
    /// </summary>
    public MatchStartInformationBase StartInfo
    {
        get; 
        private set;
    }

    #region Creation
    /// <summary>
    /// Called to begin creation of the objects for the match.
    /// </summary>
    /// <param name="startInfo">the start infor from the server regarding the match.</param>
    public virtual void CreateObjects( MatchStartInformationBase startInfo )
    {
        // Both timers start together, so the first step's log measures from the call to
        // CreateObjects.
        lastTimerChecked = Time.realtimeSinceStartup;
        startedToCreateTime = Time.realtimeSinceStartup;
        this.StartInfo = startInfo;
        // Callbacks are registered before the first step so that no avatar result is missed.
        RegisterCallbacks();
        // The first advance always moves off the initial step, because only the player steps can
        // report that they are unfinished.
        AdvanceToCreateNextObject();
    }


    /// <summary>
    /// Registers the callback events for the match object callbacks.
    /// </summary>
    private void RegisterCallbacks()
    {
        AvatarFactory.Instance.AvatarCreated += OnAvatarCreated;
        AvatarFactory.Instance.AvatarCreationFailed += OnAvatarCreationFailed;
    }

    /// <summary>
    /// Unregisters the callback events for the match object callbacks.
    /// </summary>
    private void UnregisterCallbacks()
    {
        AvatarFactory.Instance.AvatarCreated -= OnAvatarCreated;
        AvatarFactory.Instance.AvatarCreationFailed -= OnAvatarCreationFailed;
    }

    /// <summary>
    /// When an avatar was created.
    /// </summary>
    /// <param name="_avt">The avatar information for the player's avatar</param>
    /// <param name="_avatarObj">The gameobject instantiatin from the prefab.</param>
    private void OnAvatarCreated( AvatarInformation _avt, GameObject _avatarObj )
    {
        // The avatar goes to whichever team matches the current step, so avatars must be created
        // one at a time.
        if ( currentCreationStep == ObjectCreationSteps.LocalTeamPlayers )
        {
            this.objects.localTeamAvatars.Add( (UnityPlayer)_avatarObj.GetComponent( typeof( UnityPlayer ) ) );
        }
        else if ( currentCreationStep == ObjectCreationSteps.RivalPlayers )
        {
            this.objects.rivalAvatars.Add( (UnityPlayer)_avatarObj.GetComponent( typeof( UnityPlayer ) ) );
        }

        // Avatar results that arrive outside the player steps are ignored and do not move the
        // sequence.
        if ( currentCreationStep == ObjectCreationSteps.LocalTeamPlayers ||
             currentCreationStep == ObjectCreationSteps.RivalPlayers )
        {
            AdvanceToCreateNextObject();
        }
    }

    /// <summary>
    /// When an avatar was created.
    /// </summary>
    /// <param name="error">The avatar information for the player's avatar</param>
    private void OnAvatarCreationFailed( string error )
    {
        // A failure outside a creation run is ignored.
        if ( IsCreatingObjects )
        {
            MatchGameManager.Instance.StartCoroutine( OnCreationFinished() );
            
            if ( ObjectCreationFailed != null )
            {
                // The message includes the step that failed.
                ObjectCreationFailed( "Could not load avatar for match: " + error +" - "+currentCreationStep );
            }
        }
    }

    /// <summary>
    /// When the sponsor has been downloaded
    /// </summary>
    /// <param name="bundle">The bundle we've downloaded (would be null)</param>
    /// <param name="gameObject">The root game object we've downloaded (would be null)</param>
    /// <param name="url">The url we've downloaded (we match this up so we only advance to the next creation object when we should)</param>
    private void OnSponsorDownloaded( AssetBundle bundle, GameObject gameObject, string url )
    {
        // Events for other URLs are ignored. On a match, both handlers unsubscribe so the step
        // advances only once.
        if ( url == LevelLoader.Instance.MatchInitInfo.CampaignData.CampaignBundle.url )
        {
            AssetFactory.Instance.AssetLoaded -= OnSponsorDownloaded;
            AssetFactory.Instance.AssetLoadFailed -= OnSponsorDownloadedFailed;
            AdvanceToCreateNextObject();
        }
    }

    /// <summary>
    /// When the downloader failed to download the sponsorship's assetBundles
    /// </summary>
    /// <param name="url">The url we tried</param>
    /// <param name="error">The error from downloading</param>
    private void OnSponsorDownloadedFailed( string url, string error )
    {
        // A failed sponsor download still advances, so a missing sponsor does not block creation.
        if ( url == LevelLoader.Instance.MatchInitInfo.CampaignData.CampaignBundle.url )
        {
            AssetFactory.Instance.AssetLoaded -= OnSponsorDownloaded;
            AssetFactory.Instance.AssetLoadFailed -= OnSponsorDownloadedFailed;
            AdvanceToCreateNextObject();
        }
    }

    /// <summary>
    /// Advances to the next creation object.
    /// </summary>
    private void AdvanceToCreateNextObject()
    {
        LogCreationObject();

        // The check also increments the player counter when a step is unfinished, so it must run
        // exactly once per advance.
        if ( HasCreateMaxNumberAvatarsInStep() )
        {
            currentCreationStep++;
        }

        VerifyCurrentStep();
    }

    /// <summary>
    /// Checks to see if all avatars for this step has been created yet
    /// </summary>
    /// <returns>true if the step is done, false otherwise</returns>
    private bool HasCreateMaxNumberAvatarsInStep()
    {
        bool hasCreateMaxAvatarsInStep = true;

        if ( currentCreationStep == ObjectCreationSteps.LocalTeamPlayers )
        {
            // The counter runs from 0 to N-1: with playersPerTeam 3, players 0, 1 and 2 are
            // created before the step ends. Even when N is 0, one avatar is created. The counters
            // are never reset in this class.
            hasCreateMaxAvatarsInStep = currentLocalPlayer >= MainConfig.Instance.playersPerTeam - 1;
            if ( hasCreateMaxAvatarsInStep == false )
            {
                currentLocalPlayer++;
            }
        }
        else if ( currentCreationStep == ObjectCreationSteps.RivalPlayers )
        {
            hasCreateMaxAvatarsInStep = currentRivalPlayer >= MainConfig.Instance.playersPerTeam - 1;
            if ( hasCreateMaxAvatarsInStep == false )
            {
                currentRivalPlayer++;
            }
        }
        return hasCreateMaxAvatarsInStep;
    }

    /// <summary>
    /// Verifies the current step and the next step of ball creation.  If it's finished creating balls it calls {OnCreationFinished}.
    /// </summary>
    private void VerifyCurrentStep()
    {
        // The finish step runs as a coroutine on MatchGameManager, because this class is not a
        // MonoBehaviour.
        if ( currentCreationStep != ObjectCreationSteps.LastStep )
        {
            CreateNextObject();
        }
        else
        {
            MatchGameManager.Instance.StartCoroutine( OnCreationFinished() );
        }
    }

	private IEnumerator OnCreationFinished()
	{
        // Callbacks are unregistered and the step reset first, so anything arriving during the
        // unload below is ignored.
        UnregisterCallbacks();
        currentCreationStep = ObjectCreationSteps.None;

        UnityLogger.LogS( ("All objects took "+(Time.realtimeSinceStartup-startedToCreateTime)+" seconds to create."), SupressedLogConfigKey.SceneLoading);
        float timeBeforeUnload = Time.realtimeSinceStartup;

		// Garbage is collected and finalizers drained before unloading, so assets held only by
		// dead objects can be freed. ObjectsCreated fires only after the unload finishes.
		GC.Collect();
        GC.WaitForPendingFinalizers();
        yield return Resources.UnloadUnusedAssets();

        UnityLogger.LogS( ("Unload after creation took "+(Time.realtimeSinceStartup-timeBeforeUnload)+" seconds."), SupressedLogConfigKey.SceneLoading);
        if (this.ObjectsCreated != null)
        {
            this.ObjectsCreated();
        }
	}

    /// <summary>
    /// Creates the next gameobject type
    /// </summary>
    private void CreateNextObject()
    {
        // Any other step only logs. Nothing advances afterwards, so the run stops there.
        switch ( currentCreationStep )
        {
            case ObjectCreationSteps.Ball:
                StartToCreateBall();
                break;
            case ObjectCreationSteps.LocalTeamPlayers:
                CreateTeamPlayer();
                break;
            case ObjectCreationSteps.RivalPlayers:
                CreateRivalPlayer();
                break;
            default:
                Debug.LogError("Unexpected step " + currentCreationStep);
                break;
        }
    }
    #endregion
    #region Balls

    /// <summary>
    /// Start creating the ball, with a default ball if there is a problem.
    /// </summary>
    private void StartToCreateBall()
    {
        BallCreator creator = new BallCreator();
        // Completion re-enters AdvanceToCreateNextObject from inside CreateBall. The += captures
        // ObjectCreationFailed's current subscribers, so handlers added later are not called for a
        // ball failure.
        creator.CreateBallCompleted += AdvanceToCreateNextObject;
        creator.CreateBallFailed += ObjectCreationFailed;
        creator.CreateBall();

        if ( creator.HasCreatedBall == false )
        {
            MatchGameManager.Instance.StartCoroutine( OnCreationFinished() );
        }
    }

    #endregion
    #region Avatars

    /// <summary>
    /// This controlls creating team players based on the current player track.
    /// </summary>
    private void CreateTeamPlayer()
    {
        // Places not covered by the server squad are filled with random bots, so the local team
        // always reaches playersPerTeam.
        if (StartInfo.LocalPlayerTeamData.TeamMembers.Count > this.currentLocalPlayer)
        {
            AvatarFactory.Instance.CreateAvatar( StartInfo.LocalPlayerTeamData.TeamMembers[this.currentLocalPlayer], AvatarInitType.MatchLocalPlayer );
        }
        else
        {
            AvatarFactory.Instance.CreateAvatar( Helpers.CreateRandomBotInfo(), AvatarInitType.MatchLocalPlayer);
        }
    }

    /// <summary>
    /// This controls creating the rival team players, based on the current track.
    /// </summary>
    private void CreateRivalPlayer()
    {
        // Server opponents are used only for a player-versus-player start that has enough members.
        // Otherwise the rival is chosen by match type.
        if ( StartInfo is MatchStartInfoAgainstPlayer && ((MatchStartInfoAgainstPlayer)StartInfo).OpponentTeamData.TeamMembers.Count > currentRivalPlayer )
        {
            AvatarInformation avatarInfo = ( (MatchStartInfoAgainstPlayer)StartInfo ).OpponentTeamData.TeamMembers[ this.currentRivalPlayer ];
            AvatarFactory.Instance.CreateAvatar( avatarInfo, AvatarInitType.MatchRivalPlayer );
        }
        else if ( LevelLoader.Instance.MatchInitInfo.Type == MatchTypesEnum.RuleTheCity)
        {
            // The teamMembers list is indexed without a count check, so it must hold at least
            // playersPerTeam entries.
            var info = MatchGameManager.Instance.StartManager.RuleTheCityOppTeamInfo.teamMembers[currentRivalPlayer].playerData;
            AvatarInformation avatarInfo = Helpers.CreateLocalAvatarInfo(info, MatchGameManager.Instance.StartManager.RuleTheCityOppTeamInfo.teamMembers[currentRivalPlayer].size);
            AvatarFactory.Instance.CreateAvatar( avatarInfo, AvatarInitType.MatchRivalPlayer );
        }
        else if (LevelLoader.Instance.MatchInitInfo.Type == MatchTypesEnum.PlayChallenge)
        {
            AvatarFactory.Instance.CreateAvatar(Helpers.CreateRandomBotInfo(), AvatarInitType.MatchRivalPlayer);
        }
        else
        {
            AvatarFactory.Instance.CreateAvatar( Helpers.CreateRandomAvatarInfo(), AvatarInitType.MatchRivalPlayer );
        }
    }
    #endregion

    /// <summary>
    /// A debug function to log the time for how long eahc step took
    /// </summary>
    private void LogCreationObject()
    {
        // The step is logged per advance, so in the player steps each line covers one avatar.
        if (currentCreationStep != ObjectCreationSteps.None)
        {
            UnityLogger.LogS( (currentCreationStep + " created in " + (Time.realtimeSinceStartup-lastTimerChecked) + " seconds."), SupressedLogConfigKey.SceneLoading);
            lastTimerChecked = Time.realtimeSinceStartup;
        }
    }
}

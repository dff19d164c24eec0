/*
 * Drives one player's legacy Animation component from the state of its simulated player. The
 * constructor sorts clips into layers: idle and run clips go on layer 0, and every other clip goes
 * on layer 1 so it can play over them. Each frame, Update chooses an idle or run clip from ball
 * possession and velocity and rescales the run clips to match movement speed. Action clips go
 * through PlayCustomAnim, which remembers only the most recent name; IsPlayingCustomAnim,
 * CurrentCustomAnimWeight and StopCustomAnim all query that name.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using MelviNia.Config;

/// <summary>
/// Links a locomotion clip's state to the movement speed at which it plays at rate 1; Update
/// divides the player's speed by this value.
/// </summary>
public class DisplacementAnimInfo
{
    public AnimationState animState;
    public float displacementSpeed;

    public DisplacementAnimInfo(AnimationState _animState, float _displacementSpeed)
    {
        animState = _animState;
        displacementSpeed = _displacementSpeed;
    }
}

public class AnimationManager
{
    private Animation animation;    
    private List<DisplacementAnimInfo> displacementAnims = new List<DisplacementAnimInfo>();
    private UnityPlayer parentPlayer;
    /// <summary>
    /// Stays null until the first PlayCustomAnim call. Calling another PlayCustomAnim replaces it,
    /// so the queries track only the newest custom clip.
    /// </summary>
    private string lastPlayedCustomAnim;

    public AnimationData Data { get; private set; }
    public bool IsPlayingCustomAnim
    {
        get
        {
            if (animation.IsPlaying(lastPlayedCustomAnim))
                return true;

            return false;
        }
    }
    public float CurrentCustomAnimWeight
    {
        get
        {
            return animation[lastPlayedCustomAnim].weight;
        }
    }
    /// <summary>
    /// Takes the face direction minus the yaw toward the movement target and shifts it once by 360
    /// into range. Results between 60 and 120 give Left, between 240 and 300 give Right, and
    /// between 120 and 240 give Back; the exact boundaries and everything else give Forward. For
    /// example, face 10 with target yaw 100 gives -90, then 270, which is Right.
    /// </summary>
    public TrayectoryDirection GetCurrentDirection
    {
        get
        {
            float angle = parentPlayer.SimPlayer.FaceDirection - (parentPlayer.SimPlayer.BotController.MovementTarget - parentPlayer.SimPlayer.Position).ToYawAngle();

            if (angle < 0)
                angle += 360;
            if (angle > 360)
                angle -= 360;

            if (angle < 120 && angle > 60)
            {
                return TrayectoryDirection.Left;
            }
            else if (angle < 300 && angle > 240)
            {
                return TrayectoryDirection.Right;
            }
            else if (angle < 240 && angle > 120)
            {
                return TrayectoryDirection.Back;
            }
            else
            {
                return TrayectoryDirection.Foward;

            }
        }
    }

    public AnimationManager(Animation _animation, UnityPlayer _parentPlayer)
    {
        animation = _animation;
        parentPlayer = _parentPlayer;
        // A scene must contain an AnimationData object before any manager is built, since every
        // clip name is read through Data.
        Data = (AnimationData)UnityEngine.Object.FindObjectOfType(typeof(AnimationData));

        // Locomotion clips go on layer 0 and all other clips on layer 1, so custom clips on the
        // higher layer take weight over running and idling while they play. Only run clips are
        // registered for speed scaling.
        foreach (AnimationState anim in animation)
        {
            if (anim.name == Data.RunAnimName || anim.name == Data.RunWithBallAnimName)
            {
                displacementAnims.Add(new DisplacementAnimInfo(anim, Data.runAnimSpeed));
                anim.layer = 0;
            }
            else if (anim.name == Data.runBallRightAnimName ||
                     anim.name == Data.runBallLeftAnimName ||
                     anim.name == Data.runBallFrontAnimName ||
                     anim.name == Data.runBallBackAnimName)
            {
                displacementAnims.Add(new DisplacementAnimInfo(anim, Data.shortRunAnimSpeed));
                anim.layer = 0;
            }
            else if (anim.name == Data.IdleAnimName || anim.name == Data.IdleWithBallAnimName)
            {
                anim.layer = 0;
            }
            else
                anim.layer = 1;
        }
    }

    /// <summary>
    /// The IsPlaying check keeps a direction clip that is already running from being cross-faded
    /// again on every frame.
    /// </summary>
    void PlayShortRunAnim(TrayectoryDirection _direc)
    {
        switch(_direc)
        {
            case TrayectoryDirection.Back:
                {
                    if (!animation.IsPlaying(Data.runBallBackAnimName))
                        animation.CrossFade(Data.runBallBackAnimName);
                }
                break;
            case TrayectoryDirection.Foward:
                {
                    if (!animation.IsPlaying(Data.runBallFrontAnimName))
                        animation.CrossFade(Data.runBallFrontAnimName);
                }
                break;
            case TrayectoryDirection.Left:
                {
                    if (!animation.IsPlaying(Data.runBallLeftAnimName))
                        animation.CrossFade(Data.runBallLeftAnimName);
                }
                break;
            case TrayectoryDirection.Right:
                {
                    if (!animation.IsPlaying(Data.runBallRightAnimName))
                        animation.CrossFade(Data.runBallRightAnimName);
                }
                break;
        }

    }

    public void Update()
    {
        // Pausing stops every clip; once resumed, the branches below cross-fade back to idle or
        // run.
        if(MatchGameManager.Instance.IsSimulationPaused)
        {
            animation.Stop();
        }
        else
        {
            //idle & run anims
            if (parentPlayer.SimPlayer.HasBall)
            {
                // 0.6 is the 2D collider speed above which a run clip is chosen instead of idle.
                if (parentPlayer.SimPlayer.Collider.Velocity.ToVector2D().Size > 0.6f)
                {
                    if (parentPlayer.SimPlayer.BotController.IsInShortRunMode)
                        PlayShortRunAnim(GetCurrentDirection);
                    else
                    {
                        if (!animation.IsPlaying(Data.RunWithBallAnimName))
                            animation.CrossFade(Data.RunWithBallAnimName);
                    }
                }
                else
                    animation.CrossFade(Data.IdleWithBallAnimName);
            }
            else if (parentPlayer.SimPlayer.Collider.Velocity.ToVector2D().Size > 0.6f)
            {
                animation.CrossFade(Data.RunAnimName);
            }
            else
            {
                animation.CrossFade(Data.IdleAnimName);
            }

            //displacement anim speed
            foreach (DisplacementAnimInfo dispInfo in displacementAnims)
            {
                if (dispInfo.animState.enabled)
                {
                    dispInfo.animState.speed = parentPlayer.SimPlayer.Velocity.Size /
                                               (dispInfo.displacementSpeed *
                                                parentPlayer.transform.localScale.y);
                }
            }
        }
    }

    public void PlayCustomAnim(string customAnimName)
    {
        PlayCustomAnim(customAnimName, Data.AnimFadeTime);
    }

    /// <summary>
    /// The name is stored before the cross-fade so the custom-clip queries refer to this clip.
    /// </summary>
    public void PlayCustomAnim(string customAnimName, float fadeTime)
    {
        UnityLogger.LogS("Play " + customAnimName + " Custom Anim", SupressedLogConfigKey.Animations);

        lastPlayedCustomAnim = customAnimName;
        animation.CrossFade(customAnimName, fadeTime);
    }

    public void StopCustomAnim()
    {
        animation.Stop(lastPlayedCustomAnim);
    }

    /// <summary>
    /// Collects every clip with the celebration prefix and picks one with Random.Range(int, int),
    /// whose upper bound is exclusive. It plays the pick with no fade and returns its clip so the
    /// caller can read it; if no clip matches, it logs a warning and returns null.
    /// </summary>
    public AnimationClip PlayCelebrationAnim()
    {
        List<string> celebrationAnims = new List<string>();
        foreach (AnimationState anim in animation)
        {
            if(anim.name.StartsWith(Data.celebrationAnimPrefix))
                celebrationAnims.Add(anim.name);
        }

        if (celebrationAnims.Count != 0)
        {
            var celebrationName = celebrationAnims[UnityEngine.Random.Range(0, celebrationAnims.Count)];
            PlayCustomAnim(celebrationName, 0);
            return animation[celebrationName].clip;
        }
        else
        {
            Debug.LogWarning("Celebration animation not found");
            return null;
        }
    }
}

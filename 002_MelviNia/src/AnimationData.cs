/*
 * Holds the animation clip names and tuning values for players as a scene MonoBehaviour whose
 * fields can be edited in the inspector. AnimationManager finds it with FindObjectOfType and reads
 * every clip name from it, so a name here must match a clip on the player's Animation component
 * for that clip to play. The small serializable classes group names that belong together: tackle
 * clips for both players, special kicks with a look-at flag, and a start/loop/end sequence with a
 * duration.
 */
using UnityEngine;
using MelviNia.Config;

/// <summary>
/// Pairs the clip played by the player who performs an action with the clip played by the player it
/// is performed on. It is serializable so arrays of pairs can be edited in the inspector.
/// </summary>
[System.Serializable]
public class ExecuterAndReceiverAnims
{
    public string executerAnimName;
    public string receiverAnimName;

    public ExecuterAndReceiverAnims(string executer, string receiver)
    {
        executerAnimName = executer;
        receiverAnimName = receiver;
    }
}

/// <summary>
/// Names a special kick clip, with a flag saying whether the player's look-at direction is inverted
/// while it plays.
/// </summary>
[System.Serializable]
public class SpecialKickAnimInfo
{
    public string name;
    public bool invertLookAt;

    public SpecialKickAnimInfo(string _name, bool _invertLookAt)
    {
        name = _name;
        invertLookAt = _invertLookAt;
    }
}

/// <summary>
/// Describes a three-part animation: a start clip, a clip that repeats for loopDuration, then an
/// end clip.
/// </summary>
[System.Serializable]
public class LoopedAnimInfo
{
    public string startAnimName;
    public string loopAnimName;
    public string endAnimName;
    public float loopDuration;

    public LoopedAnimInfo(string startAnim, string loopAnim, string endAnim, float duration)
    {
        startAnimName = startAnim;
        loopAnimName = loopAnim;
        endAnimName = endAnim;
        loopDuration = duration;
    }
}

public class AnimationData : MonoBehaviour
{
    public string IdleAnimName = "idle_copy";
    public string IdleWithBallAnimName = "idleball_copy";
    public string RunAnimName = "run_copy";
    public string RunWithBallAnimName = "runball_copy";

    public string runBallRightAnimName = "runball_right_copy";
    public string runBallLeftAnimName = "runball_left_copy";
    public string runBallFrontAnimName = "runball_front_copy";
    public string runBallBackAnimName = "runball_back_copy";
    
    public string winShotBlockAnimName = "blockchest_win_copy";
    public string lostShotBlockAnimName = "blockchest_lose_matched_copy";
    public string drawShotBlockAnimName = "blockchest_matched_copy";

    public string winPassBlockAnimName = "passReceivedSuccessful_copy";
    public string lostPassBlockAnimName = "passReceivedFail_copy";
    public string drawPassBlockAnimName = "passReceivedBallLost_copy";
    
    public string PassAnimName = "pass_copy";
    public string KickAnimName = "kick_copy";
    public string slipAnimName = "slip_copy";
    /// <summary>
    /// This clip name is also the last entry of specialKickAnimInfo.
    /// </summary>
    public string goldenGoalAnimName = "StrongKick_copy";
    /// <summary>
    /// AnimationManager.PlayCelebrationAnim matches this with StartsWith, so every clip whose name
    /// begins with this prefix is a candidate for the random pick.
    /// </summary>
    public string celebrationAnimPrefix = "celebration_";

    /// <summary>
    /// Default cross-fade time used by the single-argument PlayCustomAnim overload.
    /// </summary>
    public float AnimFadeTime = 0.1f;

    /// <summary>
    /// The speed at which a run clip plays at normal rate: AnimationManager sets clip speed to
    /// velocity / (this * scale.y), so a velocity of 6 at scale 1 plays the clip at 2x.
    /// </summary>
    public float runAnimSpeed = 3;
    public float shortRunAnimSpeed = 2.5f;

    /// <summary>
    /// The two tackle arrays are built in step, so the same index gives matching variants of a win
    /// and a loss; a won tackle plays the receiver's lose clip.
    /// </summary>
    public ExecuterAndReceiverAnims[] winTackleAnimNames =
        new[] {
            new ExecuterAndReceiverAnims("tackle_win_copy", "receivetackle_lose_copy"),
            new ExecuterAndReceiverAnims("tackle2_win_copy", "receivetackle2_lose_copy")};

    public ExecuterAndReceiverAnims[] loseTackleAnimNames =
        new[] {
            new ExecuterAndReceiverAnims("tackle_lose_copy", "receivetackle_win_copy"),
            new ExecuterAndReceiverAnims("tackle2_lose_copy", "receivetackle2_win_copy")};

    public ExecuterAndReceiverAnims[] drawTackleAnimNames =
        new[] {
            new ExecuterAndReceiverAnims("tackle_matched_copy", "receivetackle_matched_copy"),
            new ExecuterAndReceiverAnims("tackle2_matched_copy", "receivetackle2_matched_copy")};

    public SpecialKickAnimInfo[] specialKickAnimInfo =
        new[] {	new SpecialKickAnimInfo("chilena_copy", true),
                new SpecialKickAnimInfo("hitkick_copy", false),
                new SpecialKickAnimInfo("Sombrerito_copy", false),
                new SpecialKickAnimInfo("StrongKick_copy", false)};

    /// <summary>
    /// Knocked-down sequence: start, fallen loop held for 16, then rise.
    /// </summary>
    public LoopedAnimInfo knockedAnimInfo =
        new LoopedAnimInfo("driven_shot_copy", "driven_fallen_copy", "driven_rise_copy", 16);
}

/*
 * Loads one cinematic character step by step and plays its animations. LoadPlayerAssets resets the
 * step. LoadNextStep then moves from None to Avatar, then to Ball when hasBall is set, then to
 * LastStep, and each loader calls LoadNextStep again when it finishes. The last step reports to
 * GangCinematic.Instance.OnPlayerAvatarLoaded, which loads the next player or, after the last one,
 * calls StartCinematic on every player. Update keeps the shadow under the Bip01 bone each frame.
 */
using UnityEngine;
using FieldInfo = GameData.FieldInfo;

public class CinematicPlayer : MonoBehaviour
{
    enum LocalCreationSteps
    {
        None,
        Avatar,
        Ball,
        LastStep
    }

    public OpponentDataInformation player;
    public string introAnimAssetName;
    public string introAnimClipName;
    public string animClipName = "Take 001";
    public bool hasBall = false;

    GameObject avatar;
    Transform bipObj;
    GameObject shadowObj;

    /// <summary>
    /// Records the step that was last started; LoadNextStep reads it to pick the next one.
    /// </summary>
    LocalCreationSteps currentCreationStep = LocalCreationSteps.None;

    public void LoadPlayerAssets()
    {
        currentCreationStep = LocalCreationSteps.None;
        LoadNextStep();
    }

    void LoadNextStep()
    {
        switch (currentCreationStep)
        {
            case LocalCreationSteps.None:
                currentCreationStep = LocalCreationSteps.Avatar;
                LoadAvatar();
                break;
            case LocalCreationSteps.Avatar:
                // Without a ball, the avatar step leads straight to the last step.
                if (hasBall)
                {
                    currentCreationStep = LocalCreationSteps.Ball;
                    LoadBall();
                }
                else
                {
                    currentCreationStep = LocalCreationSteps.LastStep;
                    OnAllAssetsCreated();
                }
                break;
            case LocalCreationSteps.Ball:
                currentCreationStep = LocalCreationSteps.LastStep;
                OnAllAssetsCreated();
                break;
        }
    }

    void OnAllAssetsCreated()
    {
        GangCinematic.Instance.OnPlayerAvatarLoaded();
    }

    void LoadAvatar()
    {
        AvatarInformation avInfo = Helpers.CreateLocalAvatarInfo(player.playerData, player.size);

        // The handlers are hooked before CreateAvatar, so a result raised during that call still
        // arrives. Each callback unhooks both.
        AvatarFactory.Instance.AvatarCreated += OnAvatarCreated;
        AvatarFactory.Instance.AvatarCreationFailed += OnAvatarCreationFailed;

        AvatarFactory.Instance.CreateAvatar(avInfo, AvatarInitType.Cinematic);
    }

    void OnAvatarCreated(AvatarInformation avInfo, GameObject _avatar)
    {
        AvatarFactory.Instance.AvatarCreated -= OnAvatarCreated;
        AvatarFactory.Instance.AvatarCreationFailed -= OnAvatarCreationFailed;

        avatar = _avatar;

        avatar.transform.parent = transform;
        avatar.transform.localPosition = Vector3.zero;
        avatar.transform.localRotation = Quaternion.identity;

        // Bip01 and Shadow are found by child name. A missing Shadow leaves shadowObj null, and
        // Update then skips the shadow follow.
        bipObj = avatar.transform.FindChild("Bip01");
        Transform shadow = avatar.transform.FindChild("Shadow");
        if (shadow != null)
        {
            shadowObj = shadow.gameObject;
        }
        LoadNextStep();
    }

    void OnAvatarCreationFailed(string error)
    {
        AvatarFactory.Instance.AvatarCreated -= OnAvatarCreated;
        AvatarFactory.Instance.AvatarCreationFailed -= OnAvatarCreationFailed;

        // Only an error is logged here. LoadNextStep is not called, so GangCinematic gets no
        // report for this player.
        Debug.LogError("Avatar creation falied: " + error);
    }

    void LoadBall()
    {
        // The ball prefab comes from the first FieldInfo in the scene. If there is none, or it has
        // no prefab, an error is logged but the step still advances.
        var fieldInfo = (FieldInfo)FindObjectOfType(typeof(FieldInfo));
        if (fieldInfo != null && fieldInfo.ballPrefab != null)
        {
            var ballObj = (UnityBall)Instantiate(fieldInfo.ballPrefab);
            // The true argument includes inactive children, so every renderer of the ball gets
            // light probes.
            foreach (Renderer renderer in ballObj.GetComponentsInChildren(typeof(Renderer), true))
            {
                renderer.useLightProbes = true;
            }
            // Places the ball at the origin of the avatar's Pos_Ball child.
            ballObj.transform.parent = avatar.transform.FindChild("Pos_Ball");
            ballObj.transform.localPosition = Vector3.zero;
        }
        else
        {
            Debug.LogError("Failed loading ball");
        }
        LoadNextStep();
    }

    public void StartCinematic()
    {
        // The intro clip plays once on layer 1 with a 0.1 second cross-fade, over the main clip,
        // which loops on the default layer. Either clip is skipped if the avatar has no clip by
        // that name.
        if (avatar.animation[introAnimClipName] != null)
        {
            avatar.animation[introAnimClipName].wrapMode = WrapMode.Once;
            avatar.animation[introAnimClipName].layer = 1;
            avatar.animation.CrossFade(introAnimClipName, 0.1f);
        }

        if (avatar.animation[animClipName] != null)
        {
            avatar.animation[animClipName].wrapMode = WrapMode.Loop;
            avatar.animation.Play(animClipName);
        }
    }

    void Update()
    {
        if (shadowObj != null && bipObj != null)
        {
            // Copies the bone's local x and z to the shadow but keeps the shadow's own height, so
            // the shadow slides along the ground under the character.
            shadowObj.transform.localPosition = new Vector3(bipObj.localPosition.x, shadowObj.transform.localPosition.y, bipObj.localPosition.z);
        }
    }
}

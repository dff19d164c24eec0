/*
 * Camera for special-kick sequences. SetTake places it from one of the configured setups relative
 * to a player. StartSpecialGfx highlights that player and the ball and starts the overlay, title,
 * sound and shake. End or deactivation undoes the highlight. Highlighting moves renderers to the
 * AvatarSp layer, swaps their shaders for specialPlayerShader and turns on a second camera matched
 * to this one. One name-keyed dictionary holds the original shaders for both player and ball, and
 * isInSpecialGfx makes the restore run once per start. Activation flags the simulation and hides
 * the HUD.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using MelviNia.GameSimulation;
using MelviNia.Config;

public class SpecialKickCamera : SSSCameraBase
{
    /// <summary>
    /// Set by SetTake and cleared by End. While it is null, only the ball is highlighted.
    /// </summary>
    public UnityPlayer Player { get; private set; }
    public Shader specialPlayerShader;
    public Camera specialPlayerCamera;
    public Transform specialGfxPlane;
    public SpriteText specialGfxText;
    public AudioClip specialGfxSound;
    public GameObject[] cameras;

    private bool isInSpecialGfx = false;
    private ShakeEffect shake;
    /// <summary>
    /// Keyed by material name, so materials sharing a name restore to whichever shader was recorded
    /// first.
    /// </summary>
    private Dictionary<string, Shader> originalShaders = new Dictionary<string, Shader>();

    protected override void Awake()
    {
        base.Awake();
        this.MyCamera.transparencySortMode = TransparencySortMode.Orthographic;
        // A ShakeEffect must sit on this object. It stays off until StartSpecialGfx turns it on.
        this.shake = (ShakeEffect)GetComponent(typeof(ShakeEffect));
        this.shake.enabled = false;

    }

    public void StartSpecialGfx(string name)
    {
        if (this.Player != null)
        {
            // Only children on the Avatar layer move, so other layers on the player are left as
            // they are.
            Helpers.ReplaceLayerOnChildren(this.Player.transform, "Avatar", "AvatarSp");
            this.SetSpecialShaderToPlayer();
        }
        // Every child of the ball moves to AvatarSp. The restore sets them to Default rather than
        // to their earlier layers.
        Helpers.ChangeLayerOnChildren(MatchGameManager.Instance.Ball.transform, "AvatarSp");
        this.SetSpecialShaderToBall();

        this.specialGfxPlane.renderer.enabled = true;
        ((SimplePositionAnim)this.specialGfxPlane.GetComponent(typeof(SimplePositionAnim))).enabled = true;
        this.specialGfxText.renderer.enabled = true;
        // The title is always shown in upper case.
        this.specialGfxText.Text = name.ToUpper();
        ((ShakeEffect)this.specialGfxText.GetComponent(typeof(ShakeEffect))).enabled = true;

        // CopyFrom overwrites every setting. The overlay camera's mask, clear flags and depth are
        // saved first and put back, so it gets this camera's view but keeps its own layers and
        // draw order.
        int cullMask = this.specialPlayerCamera.cullingMask;
        CameraClearFlags clearFlags = this.specialPlayerCamera.clearFlags;
        float depth = this.specialPlayerCamera.depth;
        this.specialPlayerCamera.CopyFrom(this.camera);
        this.specialPlayerCamera.cullingMask = cullMask;
        this.specialPlayerCamera.clearFlags = clearFlags;
        this.specialPlayerCamera.depth = depth;
        this.specialPlayerCamera.enabled = true;

        if (this.specialGfxSound != null)
        {
            MatchGameManager.Instance.EventAudioSource.PlayOneShot(this.specialGfxSound);
        }

        // The shake starts from the camera's current position, which SetTake set beforehand.
        this.shake.startPos = this.transform.position;
        shake.enabled = true;

        this.isInSpecialGfx = true;
    }

    private void RestoreAfterSpecialGfx()
    {
        // Does nothing unless StartSpecialGfx has run since the last restore.
        if (this.isInSpecialGfx)
        {
            if (this.Player != null)
            {
                Helpers.ReplaceLayerOnChildren(this.Player.transform, "AvatarSp", "Avatar");
                this.RestorePlayerShaders();
            }

            Helpers.ChangeLayerOnChildren(MatchGameManager.Instance.Ball.transform, "Default");
            this.RestoreBallShaders();

            // Cleared so the next start records shaders afresh rather than reusing stale entries.
            this.originalShaders.Clear();

            this.specialGfxPlane.renderer.enabled = false;
            ((SimplePositionAnim)this.specialGfxPlane.GetComponent(typeof(SimplePositionAnim))).enabled = false;
            this.specialGfxText.renderer.enabled = false;
            ((ShakeEffect)this.specialGfxText.GetComponent(typeof(ShakeEffect))).enabled = false;
            this.specialPlayerCamera.enabled = false;
            shake.enabled = false;
            this.isInSpecialGfx = false;

        }
    }

    private void SetSpecialShaderToPlayer()
    {
        // Records each material's shader the first time its name is seen, then overrides it. A
        // second call before a restore keeps the true originals.
        Component[] meshRenderer = this.Player.transform.GetComponentsInChildren(typeof(SkinnedMeshRenderer));
        foreach (SkinnedMeshRenderer sRenderer in meshRenderer)
        {
            foreach (Material material in sRenderer.materials)
            {
                if (!this.originalShaders.ContainsKey(material.name))
                {
                    this.originalShaders.Add(material.name, material.shader);
                }
                material.shader = this.specialPlayerShader;
            }
        }
    }

    private void RestorePlayerShaders()
    {

        Component[] renderers = this.Player.transform.GetComponentsInChildren(typeof(SkinnedMeshRenderer));
        foreach (SkinnedMeshRenderer renderer in renderers)
        {
            foreach (Material material in renderer.materials)
            {
                // Materials whose names were never recorded keep their current shader.
                if (this.originalShaders.ContainsKey(material.name))
                {
                    material.shader = this.originalShaders[material.name];
                }
            }
        }
    }

    private void SetSpecialShaderToBall()
    {
        // Same scheme as for the player, applied to the ball's plain mesh renderers.
        Component[] meshRenderer = MatchGameManager.Instance.Ball.transform.GetComponentsInChildren(typeof(MeshRenderer));
        foreach (MeshRenderer mRenderer in meshRenderer)
        {
            foreach (Material material in mRenderer.materials)
            {
                if (!this.originalShaders.ContainsKey(material.name))
                {
                    this.originalShaders.Add(material.name, material.shader);
                }
                material.shader = this.specialPlayerShader;
            }
        }
    }

    private void RestoreBallShaders()
    {
        Component[] renderers = MatchGameManager.Instance.Ball.transform.GetComponentsInChildren(typeof(MeshRenderer));
        foreach (MeshRenderer renderer in renderers)
        {
            foreach (Material material in renderer.materials)
            {
                if (this.originalShaders.ContainsKey(material.name))
                {
                    material.shader = this.originalShaders[material.name];
                }
            }
        }
    }

    protected override void OnActivated()
    {
        base.OnActivated();
        // Sets the flag the simulation reads while this camera is in use.
        MatchGameManager.Instance.MatchSim.IsGameUsingSpecialCamera = true;
        // Ocultamos la HUD
        MatchGameManager.Instance.GuiManager.Hud.GetComponent<UIPanel>().Dismiss();
    }

    protected override void OnDeactivated()
    {
        base.OnDeactivated();
        MatchGameManager.Instance.MatchSim.IsGameUsingSpecialCamera = false;
        // Covers deactivation that happens without End being called.
        if (this.isInSpecialGfx)
        {
            this.RestoreAfterSpecialGfx();
        }

        // The HUD comes back only if the match is still simulating when the camera turns off.
        if (MatchGameManager.Instance.GameState == GameManagerStates.Simulating)
        {
            // Volvemos a mostrar la HUD
            MatchGameManager.Instance.GuiManager.Hud.GetComponent<UIPanel>().BringIn();
        }
    }

    /// <summary>
    /// index must point to an entry of cameras that carries a SkillCameraParams. The take is
    /// placed from the player's position, rotation and x scale, so player must not be null.
    /// </summary>
    public void SetTake(UnityPlayer player, int index)
    {
        SkillCameraParams sp = (SkillCameraParams)cameras[index].GetComponent(typeof(SkillCameraParams));

        UnityLogger.LogS("Execute Set Camera " + sp.ToString(), SupressedLogConfigKey.Animations);
        this.Player = player;

        // Applied straight away, so the camera is in place before StartSpecialGfx copies it to the
        // overlay camera.
        sp.ApplyTo(this.MyCamera, this.Player.transform.position, this.Player.transform.rotation, this.Player.transform.localScale.x);
    }

    /// <summary>
    /// Leaves the camera where the last take put it.
    /// </summary>
    public void End()
    {
        if (this.isInSpecialGfx)
        {
            this.RestoreAfterSpecialGfx();
        }
        this.Player = null;
    }
}

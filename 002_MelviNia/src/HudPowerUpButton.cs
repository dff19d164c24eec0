/*
 * A power-up toggle button on the HUD, plus two small data holders. Setting ControlIsEnabled
 * drives everything: the toggle state changes, the three sprites are scaled to their stored sizes
 * or collapsed to zero, they are shown or hidden, and pulsing starts or stops. Awake captures the
 * original scales before it first disables the control. Update pulses the sprites while active and
 * hides a leftover selection overlay whenever the control is disabled.
 */
using UnityEngine;

[AddComponentMenu("Talvania/UI/Hud Power Up Button")]
public class HudPowerUpButton : MonoBehaviour
{
    public PowerUpToggleButton activationButton;
    public SimpleSprite icon;
    public SimpleSprite bgIcon;
    public SimpleSprite bgActive;
    public ParticleSystem particle;
	
    /// <summary>
    /// Toggle state indices passed to SetToggleState for enabled and disabled.
    /// </summary>
    private const int ACTIVE_STATE = 1;
    private const int NORMAL_STATE = 2;
    private UIPanel panel;
    private Vector3 iconInitPos;
    private Vector3 powerUpSignScale;
    private Vector3 bgIconScale;
    private Vector3 iconScale;
    private Vector3 bgActiveScale;
    private bool isAnimationTime = false;
    /// <summary>
    /// Zero scale collapses a sprite while it is inactive.
    /// </summary>
    private Vector3 hideScale = Vector3.zero;
    private Color transitionColor = Color.white;

    /// <summary>
    /// The icon's world position from Awake, with z forced to 20.
    /// </summary>
    public Vector3 IconVisiblePosition
    {
        get { return iconInitPos; }
    }

    public bool ControlIsEnabled
    {
        get { return activationButton.controlIsEnabled; }
        set
        {
            if (value)
            {
                activationButton.SetToggleState(ACTIVE_STATE);
                ShowImagesActive();
            }
            else
            {
                HideImagesActive();
                activationButton.SetToggleState(NORMAL_STATE);
            }
            // The pulse in Update runs exactly while the control is enabled.
            isAnimationTime = value;
            ActiveButton(value);
        }
    }

    private void ShowImagesActive()
    {
        icon.transform.localScale = iconScale;
        bgIcon.transform.localScale = bgIconScale;
        bgActive.transform.localScale = bgActiveScale;
    }

    private void ActiveButton(bool value)
    {
        bgActive.Hide(!value);
        icon.Hide(!value);
        bgIcon.Hide(!value);

        activationButton.controlIsEnabled = value;
    }

    private void HideImagesActive()
    {
        icon.transform.localScale = hideScale;
        bgIcon.transform.localScale = hideScale;
        bgActive.transform.localScale = hideScale;
    }

    private void Awake()
    {
        iconScale = icon.transform.localScale;
        bgIconScale = bgIcon.transform.localScale;
        bgActiveScale = bgActive.transform.localScale;
        iconInitPos = icon.transform.position;
        iconInitPos.z = 20;
        // Must follow the scale captures, because the setter collapses every sprite to zero scale.
        ControlIsEnabled = false;
		
    }

    void Update()
    {
        if (isAnimationTime)
        {
            // The background alpha swings between 0.15 and 1.15; the icon alpha stays between 0.5
            // and 1.0.
            transitionColor.a = 0.15f + Mathf.Abs(Mathf.Sin(Time.time * 5f));
            bgActive.SetColor(transitionColor);
            transitionColor.a = 0.5f + Mathf.Abs(Mathf.Sin(Time.time * 5f))/2;
            icon.SetColor(transitionColor);
        }

        // Hides a selection overlay still visible on a disabled control.
        if (!activationButton.selected.IsHidden() && !activationButton.controlIsEnabled)
        {
            activationButton.selected.Hide(true);
        }
    }

    /// <summary>
    /// Ends the pulse and restores both sprites to opaque white.
    /// </summary>
    void AnimationStop()
    {
        isAnimationTime = false;
        bgActive.SetColor(Color.white);
        icon.SetColor(Color.white);
    }


}

/// <summary>
/// Pairs a name with its icon sprite.
/// </summary>
public class PowerUpDisplayQueue
{
    public string name;
    public SimpleSprite iconElement;

    public PowerUpDisplayQueue(string _name, SimpleSprite _iconElement)
    {
        name = _name;
        iconElement = _iconElement;
    }
}

/// <summary>
/// Inspector mapping from a power-up type to its HUD icon.
/// </summary>
[System.Serializable]
public class HudDisplayPowerUpIcons
{
    public MelviNia.GameSimulation.PowerUpType type;
    public SimpleSprite iconElement;
}

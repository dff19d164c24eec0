/*
 * A toggle button with two separate ways to hide. Hide() and Show() set the scale to zero and back
 * to the scale recorded in Awake. Hide(bool) moves the button 1000 units right or back to the
 * position recorded in Awake, and ignores repeats. A tap fires OnPressDelegate once and then
 * disables the control. A press shows the selected sprite while the control is enabled.
 */
using UnityEngine;

public class PowerUpToggleButton : UISSSToggleButton
{
    public SimpleSprite selected;

    private bool currentHiding = false;

    Vector3 initialPosition = Vector3.one;
    Vector3 initialScale = Vector3.one;

    #region MonoBehaviour implementation
    protected override void Awake()
    {
        base.Awake();

        // Show and UpdateHide restore these values, so position or scale changes made elsewhere
        // after Awake are overwritten.
        initialPosition = myTransform.localPosition;
        initialScale = myTransform.localScale;

        selected.Hide(true);
    }

    public void Hide()
    {
        myTransform.localScale = Vector3.zero;
    }

    public void Show()
    {
        myTransform.localScale = initialScale;
    }

    void Update()
    {
        if (wasPressed)
        {
            wasPressed = false;
        }
    }
    #endregion

    protected override void ButtonChangeDelegate(IUIObject obj)
    {
        btn = obj.transform.GetComponent<UISSSToggleButton>();
        if (OnChangeDelegate != null)
        {
            OnChangeDelegate();
        }
        if (wasPressed)
        {
            wasPressed = false;
        }
    }

    protected override void ButtonInputDelegate(ref POINTER_INFO ptr)
    {
        base.ButtonInputDelegate(ref ptr);

        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            if (OnPressDelegate != null && controlIsEnabled)
            {
                OnPressDelegate();
                // After the first tap that fires, further taps skip OnPressDelegate and presses no
                // longer show the selected sprite. Nothing in this class sets controlIsEnabled
                // back to true.
                controlIsEnabled = false;
            }
        }

        if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
        {
        	if(controlIsEnabled)
            selected.Hide(false);
        }
    }

    public override void Hide(bool tf)
    {        
        // currentHiding starts false, so calling Hide(false) on a fresh button does nothing.
        if (currentHiding != tf)
        {
            UpdateHide(tf);
        }         
    }

    void UpdateHide(bool tf)
    {
        currentHiding = tf;
        if (tf)
        {
            myTransform.localPosition = Vector3.right * 1000.0f;
        }
        else
        {
            myTransform.localPosition = initialPosition;
        }
    }

    protected override void ActivatePressedState(bool bPressed)
    {
        wasPressed = bPressed;
    }
}

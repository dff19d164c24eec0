/*
 * An on-screen touch button. Initialize turns its screen-fraction rect into pixels, and Update
 * latches onto the first unblocked touch inside it and holds until that finger lifts. Draw renders
 * it through IMGUI. Width and height both scale with Screen.height, so the button's shape is the
 * same on any aspect ratio, while its centre follows width and height separately.
 */
using System;
using System.Linq;
using UnityEngine;

[Serializable]
public class VirtualButton
{
    public Rect position = new Rect(0.8f, 0.8f, 0.1f, 0.1f);
    public Texture2D texture;

    private int fingerId = -1;
    private Rect positionInPixels;
    private bool startedPressThisFrame;

    public bool IsPressed { get { return fingerId != -1; } }
    public bool StartedPressThisFrame { get { return startedPressThisFrame; } }

    public void Initialize()
    {
        this.positionInPixels.width = position.width * Screen.height;
        this.positionInPixels.height = position.height * Screen.height;
        this.positionInPixels.center = new Vector2(position.center.x * Screen.width, position.center.y * Screen.height);
    }

    public void Update()
    {
        TouchInfo[] touchInfos = InputManager.Instance.TouchInputDevice.Touches;
        // Any touch already down counts, not just one that began this frame, so sliding a finger
        // onto the button presses it.
        if (!this.IsPressed)
        {
            for (int i = 0; i < touchInfos.Length; i++)
            {
                if (!InGameInputManager.Instance.BlockedTouchesThisFrame[i] &&
                    touchInfos[i].isTouching)
                {
                    Vector2 touchPos = (Vector2)touchInfos[i].touchPosition;
                    if (this.IsPointInsideButton(touchPos))
                    {
                        startedPressThisFrame = true;
                        fingerId = i;
                        break;
                    }
                }
            }
        }
        else
        {
            // StartedPressThisFrame is true only for the Update that latched the finger, and the
            // next call clears it.
            this.startedPressThisFrame = false;
            // The button follows only the finger that pressed it and releases when that finger
            // lifts, wherever it has moved.
            if (!touchInfos[fingerId].isTouching)
            {
                this.fingerId = -1;
            }
        }
    }

    public void Draw()
    {
        if (this.texture != null)
            GUI.DrawTexture(this.positionInPixels, this.texture);
    }

    public bool IsPointInsideButton(Vector2 point)
    {
        // Callers pass raw touch positions; y is flipped into GUI space to match the pixel rect.
        point.y = Screen.height - point.y;
        return this.positionInPixels.Contains(point);
    }
}

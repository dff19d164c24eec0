/*
 * A floating on-screen stick driven by the touch device. Initialize turns the screen-fraction
 * settings into pixel rects and must run before Update or Draw. Update claims an unblocked touch
 * that begins inside the valid region, recentres the base under it (kept clear of the edges) and
 * moves the thumb with that finger. Releasing the finger sends the base back home. Rects are in
 * GUI space with y from the top, so touch y is flipped by Screen.height. CurrentValue reads the
 * thumb offset as a fraction of the radius.
 */
using System;
using System.Linq;
using UnityEngine;

[Serializable]
public class Joystick
{
    /// <summary>
    /// Home centre as fractions of screen width and height, with y measured from the top.
    /// </summary>
    public Vector2 position = new Vector2(0.2f, 0.8f);
    /// <summary>
    /// A fraction of Screen.height for both axes, so the stick stays round on any aspect ratio. For
    /// example, 0.1 on a 720-pixel screen gives a 72 px radius and a 144 px box.
    /// </summary>
    public float radius = 0.1f;
    /// <summary>
    /// Screen fractions in GUI space where a new touch may grab the stick. The default covers the
    /// bottom-left quarter.
    /// </summary>
    public Rect validPositions = new Rect(0.0f, 0.5f, 0.5f, 0.5f);
    /// <summary>
    /// Offsets shorter than this fraction of the radius read as zero.
    /// </summary>
    public float deadZonePct = 0.2f;
    public Texture2D BGImage;
    public Texture2D ThumbImage;

    public Rect positionInPixels;
    private Rect thumbPositionInPixels;
    private float radiusInPixels;
   
    private Rect validPositionsInPixels;
    /// <summary>
    /// Index into the touch array of the finger steering the stick, or -1 when idle.
    /// </summary>
    private int currentMoveFingerId = -1;
    private int lastFrameMoveFingerId = -1;
   



    private bool IsMoving { get { return currentMoveFingerId != -1; } }
    public Vector3 Position
    { 
        get 
        { 
            // Depth 5 sets how far in front of the UI ray camera the centre is projected. The
            // result has its y negated.
            Vector3 potoPos = new Vector3(this.positionInPixels.center.x, this.positionInPixels.center.y, 5.0f);
            potoPos = UIManager.instance.rayCamera.ScreenToWorldPoint(potoPos);
            return new Vector3(potoPos.x, -potoPos.y, potoPos.z);
        } 
    }

    public int CurrentMoveFingerId { get { return currentMoveFingerId; } }
    public int LastFrameMoveFingerId { get { return lastFrameMoveFingerId; } }

    public Vector2 CurrentValue
    {
        get
        {
            // Example: with a 72 px radius, a thumb 36 px right of centre gives (0.5, 0). With
            // deadZonePct 0.2, any offset under 14.4 px gives zero. y grows downward here, so
            // pushing up is negative.
            Vector2 value = (this.thumbPositionInPixels.center - this.positionInPixels.center) / this.radiusInPixels;
            if (value.sqrMagnitude < this.deadZonePct * this.deadZonePct)
                value = Vector2.zero;

            return value;
        }
    }

    public void Initialize()
    {
        this.radiusInPixels = this.radius * Screen.height;
        this.positionInPixels.width = radiusInPixels * 2;
        this.positionInPixels.height = radiusInPixels * 2;
        this.positionInPixels.center = new Vector2(this.position.x * Screen.width, this.position.y * Screen.height);

        this.thumbPositionInPixels.width = this.positionInPixels.width * 0.5f;
        this.thumbPositionInPixels.height = this.positionInPixels.height * 0.5f;
        this.thumbPositionInPixels.center = this.positionInPixels.center;

        this.validPositionsInPixels.x = this.validPositions.x * Screen.width;
        this.validPositionsInPixels.y = this.validPositions.y * Screen.height;
        this.validPositionsInPixels.width = this.validPositions.width * Screen.width;
        this.validPositionsInPixels.height = this.validPositions.height * Screen.height;
    }

    public void Update()
    {
         // Saved before any change, so a finger lifted this frame still shows up in
         // LastFrameMoveFingerId.
         lastFrameMoveFingerId = currentMoveFingerId;
        // A touch claimed here is followed in the same call, so the thumb responds on its first
        // frame.
        if (!IsMoving)
        {
            TryStartMoving();
        }

        if (IsMoving)
        {
            if (InputManager.Instance.TouchInputDevice.Touches[currentMoveFingerId].isTouching)
            {
                TouchInputDeviceBase input = InputManager.Instance.TouchInputDevice;
                Vector2 centerToTouch = (Vector2)input.Touches[currentMoveFingerId].touchPosition;
                centerToTouch.y = Screen.height - centerToTouch.y;
                float distance = Vector2.Distance(centerToTouch, this.positionInPixels.center);
                // Keeps the thumb on the rim. With a 72 px radius, a touch 100 px right of centre
                // puts the thumb 72 px right.
                if (distance > this.positionInPixels.width * 0.5f)
                {
                    Vector2 normal = (centerToTouch - this.positionInPixels.center) / distance;
                    centerToTouch = this.positionInPixels.center + normal * this.positionInPixels.width * 0.5f;
                }

                this.thumbPositionInPixels.center = centerToTouch;
            }
            else
            {
                // The finger has lifted: the base returns to its configured home and the stick
                // goes idle.
                this.positionInPixels.center = new Vector2(this.position.x * Screen.width, this.position.y * Screen.height);
                this.thumbPositionInPixels.center = this.positionInPixels.center;
                this.currentMoveFingerId = -1;
            }
        }
    }

    private void TryStartMoving()
    {
        TouchInputDeviceBase input = InputManager.Instance.TouchInputDevice;
        for (int i = 0; i < input.Touches.Length; i++)
        {
            // Only touches that began this frame and are not blocked can be claimed. The
            // lowest-index one inside the valid region wins.
            if (!InGameInputManager.Instance.BlockedTouchesThisFrame[i] &&
                input.Touches[i].StartedTouchThisFrame)
            {
                Vector2 touchPos = (Vector2)input.Touches[i].touchPosition;
                touchPos.y = Screen.height - touchPos.y;

                if (this.validPositionsInPixels.Contains(touchPos))
                {
                    Vector2 joyStickCenter = touchPos;
                    // Margin is the radius plus 5% of the height; on a 720-pixel screen that is 72
                    // + 36 = 108 px from each edge. The thumb stays at the raw touch, so it can
                    // start off-centre.
                    float margin = radiusInPixels + Screen.height * 0.05f;
                    joyStickCenter.x = Mathf.Clamp(joyStickCenter.x, margin, Screen.width - margin);
                    joyStickCenter.y = Mathf.Clamp(joyStickCenter.y, margin, Screen.height - margin);
                    this.positionInPixels.center = joyStickCenter;
                    this.thumbPositionInPixels.center = touchPos;

                    currentMoveFingerId = i;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Uses IMGUI, so it only renders when called from an OnGUI pass.
    /// </summary>
    public void Draw()
    {
        if (this.BGImage != null)
            GUI.DrawTexture(this.positionInPixels, this.BGImage);

        if (this.ThumbImage != null)
            GUI.DrawTexture(this.thumbPositionInPixels, this.ThumbImage);
    }
}

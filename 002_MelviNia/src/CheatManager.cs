/*
 * Toggles a debug cheat dialog when the menu key is released or when a touch of four or more
 * fingers drops below four. Subclasses draw the dialog in OnGUI through DrawCheatDialog. The
 * component disables itself on the live server in non-debug builds.
 */
using UnityEngine;

public abstract class CheatManager : MonoBehaviour
{
    public KeyCode MenuKey = KeyCode.C;

    protected bool isCheatDialogActive;
    private int touchCountLastFrame;
    
    public bool IsCheatDialogActive
    {
        get { return isCheatDialogActive; }
    }

    public bool ConsumedClickThisFrame { get; private set; }
    
    private void Awake()
    {
        useGUILayout = false;
    }
    
    protected virtual void Start()
    {
        if (GlobalParams.Instance.CurrentServerType == ServerType.Live && !Debug.isDebugBuild)
        {
            enabled = false;
        }
    }

    private void LateUpdate()
    {
        int currentTouchCount = GetTouchCount();
        // Fires on release: for example, four fingers down last frame and three now toggles the
        // dialog once.
        if (touchCountLastFrame >= 4 && currentTouchCount < 4 ||
            Input.GetKeyUp(MenuKey))
        {
            isCheatDialogActive = !isCheatDialogActive;
        }
        touchCountLastFrame = currentTouchCount;
    }

    private int GetTouchCount()
    {
        int count = 0;
        for (int i = 0; i < Input.touchCount; i++)
        {
            if (Input.GetTouch(i).phase != TouchPhase.Ended)
            {
                count++;
            }
        }
        return count;
    }

    private void OnGUI()
    {
        if (isCheatDialogActive)
        {
            DrawCheatDialog();
            // If drawing closed the dialog, the click that closed it is reported as consumed for
            // this frame.
            ConsumedClickThisFrame = !isCheatDialogActive;
        }
        else
        {
            ConsumedClickThisFrame = false;
        }
    }

    protected abstract void DrawCheatDialog();
}

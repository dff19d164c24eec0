/// <summary>
/// Forwards a press on transBtn to GangCinematic's next-scene step, skipping it when
/// Helpers.HasUITouched is set or the event isn't the button's whenToInvoke.
/// </summary>
public class ContinueToMatch : UnityEngine.MonoBehaviour {

    public UIButton transBtn;

    private void Start()
    {
        transBtn.AddInputDelegate(ContinueToNextScene);
    }

    private void ContinueToNextScene(ref POINTER_INFO ptr)
    {
        if (Helpers.HasUITouched) return;
        if (ptr.evt == transBtn.whenToInvoke)
        {
            GangCinematic.Instance.ContinueToNextScene();
        }
    }
}

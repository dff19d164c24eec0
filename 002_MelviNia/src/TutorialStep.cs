/*
 * Base class for one tutorial step. When the container calls StartStep, the step enables itself,
 * shows its message and optional 3D highlight, and arms a timeout. Update ends the step when the
 * timeout passes and keeps the HUD highlight position in step with a target sprite or text.
 * EndStep hides everything, disables the step and hands control back to the container. Subclasses
 * override Update to decide when to end or cancel and to re-show the highlight.
 */
using UnityEngine;

public class TutorialStep : MonoBehaviour
{
    public string messageText = string.Empty;
    [SerializeField]
    private string messageTitleKey;

    public TutorialMessageType messageType;
    /// <summary>
    /// Seconds before the step ends by itself; zero or a negative value means no timeout.
    /// </summary>
    public float duration = -1f;
    public Renderer highlight3D;

	protected SequencialTutorialStepContainer container;
	protected SpriteRoot targetToPoint;
    protected SpriteText targetToPointText;
    [SerializeField]
    protected float highlightWidth = 200f;
    [SerializeField]
    protected float highlightHeight = 200f;
    
    protected Vector3 highlightPos = Vector3.zero;
    
    private float stepEndTime = -1f;

    public bool IsHightlightVisible
    {
        get { return UITutorial.Instance.Hightlight.IsVisible; }
    }

    protected virtual void Awake()
    {
        // Steps stay disabled until StartStep, so their Update does not run early.
        enabled = false;
    }

    protected virtual void Update()
    {
        // For example, duration 5 started at Time.time 10 ends the step on the first frame after
        // 15.
        if (stepEndTime > 0 && stepEndTime < Time.time)
        {
            EndStep();
        }
        
        // When the target moves, the new position is stored and the highlight hidden. Subclasses
        // that then find IsHightlightVisible false show it again at highlightPos. targetToPoint
        // takes priority over targetToPointText.
        if (targetToPoint != null && highlightPos != targetToPoint.transform.position)
        {
            highlightPos = targetToPoint.transform.position;
            HideHUDElementHighlight();
        }
        else if (targetToPointText != null && highlightPos != targetToPointText.transform.position)
        {
            highlightPos = targetToPointText.transform.position;
            HideHUDElementHighlight();
        }
    }

    public virtual void StartStep(SequencialTutorialStepContainer _container)
    {
        container = _container;
        enabled = true;
        
        if (messageText != string.Empty)
        {
            ShowCurrentMessage();
        }
    
        if (duration > 0)
        {
            stepEndTime = Time.time + duration;
        }
    
        if (highlight3D != null)
        {
            highlight3D.enabled = true;
        }
    }
    
    protected void EndStep()
    {
        EndStep(false);
    }
    
    protected virtual void EndStep(bool cancel)
    {
        // The hide calls run before enabled is cleared because they only act while enabled.
        // container is cleared after it has been notified, and that call may already start the
        // next step.
        HideCurrentMessage();
    
        if (highlight3D != null)
        {
            highlight3D.enabled = false;
        }
        
        HideHUDElementHighlight();
        enabled = false;
        container.OnCurrentStepFinished(cancel);
        container = null;
    }

    protected void HideCurrentMessage()
    {
        if (enabled)
        {
            UITutorial.Instance.Hide();
        }
    }
    
    protected void ShowCurrentMessage()
    {
        UITutorial.Instance.Show(
            messageType,
            messageTitleKey,
            messageText,
            OnOKButtonClicked,
            transform.position);
    }

    protected void ShowHUDElementHighlight(SpriteRoot obj)
    {
        ShowHUDElementHighlight(obj.transform.position);
    }

    protected void ShowHUDElementHighlight(Vector3 position)
    {
        if (enabled)
        {
            UITutorial.Instance.Show(TutorialMessageType.Highlight, position, highlightWidth, highlightHeight);
        }
    }

    protected void HideHUDElementHighlight()
    {
        if (enabled)
        {
            UITutorial.Instance.Hide(TutorialMessageType.Highlight);
        }
    }

    public virtual void OnOKButtonClicked()
    {
        // Clicks after the step has ended are ignored, so a late OK cannot end it twice.
        if (enabled)
        {
            EndStep();
        }
    }
}

/// <summary>
/// Adds no behaviour of its own and runs the base TutorialStep flow.
/// </summary>
public class TrainingSecondStep : TutorialStep
{
    public TrainingSecondStep() { }

    public override void StartStep(SequencialTutorialStepContainer _container)
    {
        base.StartStep(_container);
    }
}

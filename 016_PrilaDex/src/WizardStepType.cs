namespace PrilaDex
{
    /// <summary>
    /// Kinds of wizard step.
    /// </summary>
    public enum WizardStepType
    {
        text,
        radioChoose,
        checkBoxes,
        askForControl,
        custom
    }
}

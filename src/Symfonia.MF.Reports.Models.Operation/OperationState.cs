namespace Symfonia.MF.Reports.Models.Operation
{
    /// <summary>The state of an operation (or of a workstation in it) as the terminal colours it.</summary>
    public enum OperationState
    {
        Planed,
        Selected,
        InProgress,
        InProcess,
        Paused
    }
}

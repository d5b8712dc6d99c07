namespace PrilaDex.OnlineLicencing.ApplicationLayer.Interfaces
{
    /// <summary>
    /// Gives the installation a new licence target id.
    /// </summary>
    public interface IResetTargetIdTool
    {
        void ResetTargetId();
    }
}

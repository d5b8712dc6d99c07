namespace PrilaDex.OnlineLicencing.ApplicationLayer.Interfaces
{
    /// <summary>
    /// Moves the HR licences of this installation to a new one, after the user confirms.
    /// </summary>
    public interface IMoveLicencesUIService
    {
        bool CanMoveLicences { get; }

        void MoveLicencesWithUI();

        void MoveLicences();
    }
}

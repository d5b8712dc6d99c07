namespace PrilaDex.DocumentsSystem.UI
{
    /// <summary>
    /// Interfejs postępu demonstrującego nadzór wykonywania aktywności.
    /// </summary>
    public interface IProgressItem
    {
        /// <summary>
        /// Zwraca nazwę aktywności postępu.
        /// </summary>
        string Name { get; }
        /// <summary>
        /// Zwraca indeks ikony aktywności postępu.
        /// </summary>
        int IconIndex { get; set; }
        /// <summary>
        /// Zwraca lub ustawia informację postępu aktywności.
        /// </summary>
        string Info { get; set; }
    }
}

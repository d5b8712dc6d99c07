namespace PrilaDex.DocumentsSystem.UI
{
    using System.Windows.Forms;

    /// <summary>
    /// Alias do statycznej metody tworzącej oraz inicjalizującej okno dialogowe dodania/edycji kontrahenta w repozytorium.
    /// </summary>
    /// <param name="owner">Właściciel okna.</param>
    /// <param name="contractor">Kontrahent.</param>
    /// <returns>Zwraca <see cref="DialogResult"/> wyboru użytkownika.</returns>
    public delegate DialogResult ShowContractorForm(IWin32Window owner, IRepositoryContractor contractor);
}

namespace PrilaDex.Handel.Interfaces.Metadata.Repositories
{
    /// <summary>
    /// Interfejs repozytorium powiązań DP i ZP
    /// </summary>
    public interface IRelationsDpZpRepository
    {
        /// <summary>
        /// Dodaje relację DP-ZP.
        /// </summary>
        /// <param name="docId">Identyfikator dokumentu.</param>
        /// <param name="nodeId">Identyfikator węzła.</param>
        /// <param name="zpId">Identyfikator dokumentu sprzedaży zrealizowanego (ZP)</param>
        /// <returns>Czy operacja zakończyła się sukcesem</returns>
        bool AddRelationDpZp(int docId, int nodeId, int zpId);

        /// <summary>
        /// Modyfikuje relację DP-ZP dla dokumentu o danym Id.
        /// </summary>
        /// <param name="dpId">Pobraty na listingu Id zapisu listingu zawierającego dokument DP.</param>
        /// <param name="zpId">Pobraty na listingu Id zapisu listingu zawierającego dokument ZP.</param>
        /// <returns>Czy operacja zakończyła się sukcesem</returns>
        bool UpdateRelationDpZp(int dpId, int zpId);
    }
}

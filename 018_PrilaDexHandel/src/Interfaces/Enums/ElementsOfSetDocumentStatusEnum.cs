using System.ComponentModel;

namespace PrilaDex.Handel.Interfaces.Enums
{
    /// <summary>
    /// Status dokumentu wskazujacy jak traktowane sa w dokumencie sklądowe kompletu (celem umożliwienia sprawdzenia wsetecznego, sytuacji "mieszanej" oraz zabezpiecznie przed ponowną oceną)
    /// </summary>
    public enum ElementsOfSetDocumentStatusEnum : short
    {
        /// <summary>
        /// The stored short value is persisted on documents, so existing values must not be
        /// renumbered.
        /// </summary>
        [Description("Dokument posiada naglowki kompletu bez skladowych - DODATKOWO UKRYCIE SKLADOWYCH KOMPLETU W 2025.2")]
        WithoutElements = 0,
        [Description("Dokument posiada naglowki kompletu ze skladowymi lub nie posiada kompletow (od 2025.3+)")]
        WithElements = 1,
        /// <summary>
        /// Used when a document relates to documents with different element handling, for example
        /// when an invoice settles advance invoices that were marked 0 and 1.
        /// </summary>
        [Description("Np. faktura rozliczajaca zaliczki 0 i 1")]
        Mixed = 2 //Relacja dokumentu z dokumentem (np. importem rozliczajacym znacznik Mixed jednej z faktur zaliczkowych)
                  //- notyfikacja przy szczegułach relacji oraz wymuszenie wszystkich pozycji
    }
}

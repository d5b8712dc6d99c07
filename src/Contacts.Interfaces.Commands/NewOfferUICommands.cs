/*
 * Holds the routed commands of the offers card index and offer form as static instances shared by
 * every binding. Several names repeat those in OfferUICommands and ContactUICommands, and the
 * owning type keeps these separate.
 */
using System.Windows.Input;

namespace Contacts.Interfaces.Commands
{
    /// <summary>
    /// Commands of the offers card index and offer form. The second argument of each command is its name.
    /// </summary>
    public static class NewOfferUICommands
    {
        /// <summary>
        /// NewOffer, EditOffer, CopyOffer and PrintOffer share names with OfferUICommands, so a
        /// binding must name this class to reach these instances.
        /// </summary>
        public static RoutedUICommand NewOffer { get; } = new RoutedUICommand("Nowa oferta", "NewOffer", typeof(NewOfferUICommands));
        public static RoutedUICommand EditOffer { get; } = new RoutedUICommand("Edytuj ofertę", "EditOffer", typeof(NewOfferUICommands));
        /// <summary>
        /// Named RemoveOffer here, while the classic offers use DeleteOffer.
        /// </summary>
        public static RoutedUICommand RemoveOffer { get; } = new RoutedUICommand("Usuń ofertę", "RemoveOffer", typeof(NewOfferUICommands));
        public static RoutedUICommand CopyOffer { get; } = new RoutedUICommand("Kopiuj ofertę", "CopyOffer", typeof(NewOfferUICommands));
        public static RoutedUICommand PrintOffer { get; } = new RoutedUICommand("Drukuj ofertę", "PrintOffer", typeof(NewOfferUICommands));
        public static RoutedUICommand CreateOrder { get; } = new RoutedUICommand("Utwórz zamówienie", "CreateOrder", typeof(NewOfferUICommands));
        public static RoutedUICommand ExportToExcel { get; } = new RoutedUICommand("Eksport do Excela", "ExportToExcel", typeof(NewOfferUICommands));
        /// <summary>
        /// SelectAllOffers and ReverseSelection act on the card index selection, not on a single
        /// offer.
        /// </summary>
        public static RoutedUICommand SelectAllOffers { get; } = new RoutedUICommand("Zaznacz wszystkie", "SelectAllOffers", typeof(NewOfferUICommands));
        public static RoutedUICommand ReverseSelection { get; } = new RoutedUICommand("Odwróć zaznaczenie", "ReverseSelection", typeof(NewOfferUICommands));
        public static RoutedUICommand CopyOfferToClipboard { get; } = new RoutedUICommand("Kopiuj do schowka", "CopyOfferToClipboard", typeof(NewOfferUICommands));
        public static RoutedUICommand ArticleFilter { get; } = new RoutedUICommand("Filtrowanie po towarze", "ArticleFilter", typeof(NewOfferUICommands));
        /// <summary>
        /// A further Separator instance with "-" as its text, distinct from those in the other
        /// command classes.
        /// </summary>
        public static RoutedUICommand Separator { get; } = new RoutedUICommand("-", "Separator", typeof(NewOfferUICommands));
    }
}

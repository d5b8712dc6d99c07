/*
 * Holds the routed commands of the classic offers, covering the list, details and print templates,
 * as static instances shared by every binding. Names such as NewOffer, EditOffer and CopyOffer
 * repeat those in NewOfferUICommands, so the owning type decides which instance a binding gets.
 */
using System.Windows.Input;

namespace Contacts.Interfaces.Commands
{
    /// <summary>
    /// Commands of the classic offers (list, details, printing templates). The second argument of each command is its name.
    /// </summary>
    public static class OfferUICommands
    {
        public static RoutedUICommand NewOffer { get; } = new RoutedUICommand("Nowa oferta", "NewOffer", typeof(OfferUICommands));
        /// <summary>
        /// A separate command from NewOffer, kept for starting an offer from a contractor.
        /// </summary>
        public static RoutedUICommand NewOfferForContractor { get; } = new RoutedUICommand("Nowa oferta dla kontrahenta", "NewOfferForContractor", typeof(OfferUICommands));
        public static RoutedUICommand EditOffer { get; } = new RoutedUICommand("Edytuj ofertę", "EditOffer", typeof(OfferUICommands));
        /// <summary>
        /// The classic offers use DeleteOffer where NewOfferUICommands uses RemoveOffer.
        /// </summary>
        public static RoutedUICommand DeleteOffer { get; } = new RoutedUICommand("Usuń ofertę", "DeleteOffer", typeof(OfferUICommands));
        public static RoutedUICommand CopyOffer { get; } = new RoutedUICommand("Kopiuj ofertę", "CopyOffer", typeof(OfferUICommands));
        public static RoutedUICommand PreviewOffer { get; } = new RoutedUICommand("Podgląd oferty", "PreviewOffer", typeof(OfferUICommands));
        public static RoutedUICommand PrintOffer { get; } = new RoutedUICommand("Drukuj ofertę", "PrintOffer", typeof(OfferUICommands));
        public static RoutedUICommand ExportOffer { get; } = new RoutedUICommand("Eksportuj ofertę", "ExportOffer", typeof(OfferUICommands));
        public static RoutedUICommand SearchOffer { get; } = new RoutedUICommand("Szukaj oferty", "SearchOffer", typeof(OfferUICommands));
        /// <summary>
        /// SearchOfferForContractor is distinct from SearchOffer, just as NewOfferForContractor is
        /// from NewOffer.
        /// </summary>
        public static RoutedUICommand SearchOfferForContractor { get; } = new RoutedUICommand("Szukaj ofert kontrahenta", "SearchOfferForContractor", typeof(OfferUICommands));
        public static RoutedUICommand GenerateOrder { get; } = new RoutedUICommand("Generuj zamówienie", "GenerateOrder", typeof(OfferUICommands));
        public static RoutedUICommand ShowOrders { get; } = new RoutedUICommand("Pokaż zamówienia", "ShowOrders", typeof(OfferUICommands));
        public static RoutedUICommand DiscountOffer { get; } = new RoutedUICommand("Rabat oferty", "DiscountOffer", typeof(OfferUICommands));
        /// <summary>
        /// NewTemplate, OpenTemplate and LoadTemplate are three separate instances, one for each
        /// template action.
        /// </summary>
        public static RoutedUICommand NewTemplate { get; } = new RoutedUICommand("Nowy szablon", "NewTemplate", typeof(OfferUICommands));
        public static RoutedUICommand OpenTemplate { get; } = new RoutedUICommand("Otwórz szablon", "OpenTemplate", typeof(OfferUICommands));
        public static RoutedUICommand LoadTemplate { get; } = new RoutedUICommand("Wczytaj szablon", "LoadTemplate", typeof(OfferUICommands));
        /// <summary>
        /// This class's own Separator, with "-" as its text and no action attached here.
        /// </summary>
        public static RoutedUICommand Separator { get; } = new RoutedUICommand("-", "Separator", typeof(OfferUICommands));
    }
}

/*
 * Declares the shared routed commands for waybill windows. They cover creating, viewing, deleting,
 * pricing, sending and tracking parcels, along with order status, cancellation, label download and
 * token settings. Each is created once by a static initializer and exposed read-only. Windows
 * attach handlers through CommandBindings, and WPF matches those by instance, not by label or
 * Name.
 */
using System.Windows.Input;

namespace PrilaDex.Handel.Core.Interfaces.Commands.Sales
{
    public static class WaybillsUICommands
    {
        private static RoutedUICommand newWaybill = new RoutedUICommand("Nowy list przewozowy", "NewWaybill", typeof(WaybillsUICommands));
        public static RoutedUICommand NewWaybill
        {
            get { return newWaybill; }
        }
        
        /// <summary>
        /// It is a separate object from NewWaybill, so a menu-opening button can be handled apart
        /// from the plain new-waybill action.
        /// </summary>
        private static RoutedUICommand newWaybillCommandWithMenu = new RoutedUICommand("Nowa list przewozowy", "NewWaybillCommandWithMenu", typeof(WaybillsUICommands));
        public static RoutedUICommand NewWaybillCommandWithMenu
        {
            get { return newWaybillCommandWithMenu; }
        }

        /// <summary>
        /// The token-settings command has no link to the parcel commands; it is bound on its own.
        /// </summary>
        private static RoutedUICommand tokenWaybill = new RoutedUICommand("Ustawienia tokenu", "TokenWaybill", typeof(WaybillsUICommands));
        public static RoutedUICommand TokenWaybill
        {
            get { return tokenWaybill; }
        }

        private static RoutedUICommand viewWaybillDocument = new RoutedUICommand("Przeglądaj dokument listu przewozowego", "ViewWaybillDocument", typeof(WaybillsUICommands));
        public static RoutedUICommand ViewWaybillDocument
        {
            get { return viewWaybillDocument; }
        }

        /// <summary>
        /// QuoteWaybill and EstimateParcel share the label Wyceń przesyłkę but are distinct
        /// commands. Binding one does not enable the other.
        /// </summary>
        private static RoutedUICommand quoteWaybill = new RoutedUICommand("Wyceń przesyłkę", "QuoteWaybill", typeof(WaybillsUICommands));
        public static RoutedUICommand QuoteWaybill
        {
            get { return quoteWaybill; }
        }
        private static RoutedUICommand deleteWaybill = new RoutedUICommand("Usuń list przewozowy", "DeleteWaybill", typeof(WaybillsUICommands));
        public static RoutedUICommand DeleteWaybill
        {
            get { return deleteWaybill; }
        }

        private static RoutedUICommand estimateParcel = new RoutedUICommand("Wyceń przesyłkę", "EstimateParcel", typeof(WaybillsUICommands));
        public static RoutedUICommand EstimateParcel
        {
            get { return estimateParcel; }
        }

        /// <summary>
        /// Send, track, refresh and cancel are four independent commands, and each needs its own
        /// binding to become executable.
        /// </summary>
        private static RoutedUICommand sendParcel = new RoutedUICommand("Nadaj przesyłkę", "SendParcel", typeof(WaybillsUICommands));
        public static RoutedUICommand SendParcel
        {
            get { return sendParcel; }
        }

        private static RoutedUICommand trackParcel = new RoutedUICommand("Śledź przesyłkę", "TrackParcel", typeof(WaybillsUICommands));
        public static RoutedUICommand TrackParcel
        {
            get { return trackParcel; }
        }

        /// <summary>
        /// The Name RefreshOrderStatus equals the property name, so either can be used when
        /// matching by text.
        /// </summary>
        private static RoutedUICommand refreshOrderStatus = new RoutedUICommand("Odśwież status zlecenia", "RefreshOrderStatus", typeof(WaybillsUICommands));
        public static RoutedUICommand RefreshOrderStatus
        {
            get { return refreshOrderStatus; }
        }


        private static RoutedUICommand cancelOrder = new RoutedUICommand("Anuluj zlecenie", "CancelOrder", typeof(WaybillsUICommands));
        public static RoutedUICommand CancelOrder
        {
            get { return cancelOrder; }
        }

        /// <summary>
        /// Downloading the label is the last waybill command and follows the same static-field
        /// pattern as the others.
        /// </summary>
        private static RoutedUICommand downloadLabel = new RoutedUICommand("Pobierz etykietę", "DownloadLabel", typeof(WaybillsUICommands));
        public static RoutedUICommand DownloadLabel
        {
            get { return downloadLabel; }
        }
    }
}

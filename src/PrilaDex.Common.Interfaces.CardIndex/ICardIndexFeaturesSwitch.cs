/*
 * Read-only switches that a card index consults: two licence strings and a set of yes/no flags,
 * each saying whether a feature, form or view is available or shown. Implementations only answer;
 * the interface holds no logic and no order of calls.
 */
using PrilaDex.Common.Interfaces.CardIndex;
using PrilaDex.OnlineLicencing.Interfaces;

namespace PrilaDex.Common.Interfaces.CardIndex
{
    public interface ICardIndexFeaturesSwitch
    {
        /// <summary>
        /// The two strings identify the licence; every other member is a plain flag.
        /// </summary>
        string ModuleLicenceCode { get; }
        string LicenceNumber { get; }
        bool AdditionalFieldsAvailable { get; }
        bool ViewLayoutManagementAvailable { get; }
        bool NewDocumentFormsAvailable { get; }
        bool AdditionalPositionDocumentsFieldsAvailable { get; }
        bool VisibilityPrintTemplates { get; }
        bool NewFormsCardIndexAvailable { get; }
        bool AllowNewFilterExcel { get; }
        bool IsOrdersFuncAvailable { get; }
        bool IsOwnOrdersFuncAvailable { get; }
        bool VisibilityCardIndexDeliveryAndReservationCardIndex { get; }
        bool VisibilitySageConect { get; }
        bool IsVisibilityWaybills { get; }
        bool PermissionDocumentType { get; }
        bool VisibilityClientSupport { get; }
        bool VisibilityPermissionGroupsKh { get; }
        bool VisibilityPaymentNotification { get; }
        bool VisibilityExtendedLoadWB { get; }
        bool IsKSefIntegrationAvailable { get; }
        /// <summary>
        /// Like the flags above, this has only a getter, so callers cannot change it.
        /// </summary>
        bool UseAlternativeView { get; }
    }
}

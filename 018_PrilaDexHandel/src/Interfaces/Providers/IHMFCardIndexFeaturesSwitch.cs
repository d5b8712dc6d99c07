using PrilaDex.Common.Interfaces.CardIndex;

namespace PrilaDex.Handel.Interfaces.Providers
{
    /// <summary>
    /// Adds module-specific feature switches on top of the shared card-index switches. Every member
    /// is read-only, so implementations decide the values and callers only query them.
    /// </summary>
    public interface IHMFCardIndexFeaturesSwitch : ICardIndexFeaturesSwitch
    {
        /// <summary>
        /// Nowe formatki dokumentów
        /// </summary>
        bool NewDocumentFormsAvailable { get; }

        /// <summary>
        /// Moduł wymaga dodatkowych pól dokumentów
        /// </summary>
        bool AdditionalPositionDocumentsFieldsAvailable { get; }

        /// <summary>
        /// Widoczność predefiniowanych szablonów wydruków
        /// </summary>
        bool VisibilityPrintTemplates { get; }

        /// <summary>
        /// Czy dostępne są zamówienia zewnętrzne
        /// </summary>
        bool IsOrdersFuncAvailable { get; }

        /// <summary>
        /// Czy dostępne są zamówienia własne
        /// </summary>
        bool IsOwnOrdersFuncAvailable { get; }

        /// <summary>
        /// Czy dostęna jest karta z pozycjami dostaw i rezerwacji
        /// </summary>
        bool VisibilityCardIndexDeliveryAndReservationCardIndex { get; }
        
        /// <summary>
        /// Czy widoczne są funkcjonalności podłączenia Sage CONNECT
        /// </summary>
        bool VisibilitySageConect { get; }

        /// <summary>
        /// Czy dostępne są listy przewozowe
        /// </summary>
        bool IsVisibilityWaybills { get; }

        /// <summary>
        /// Czy dostępne są uprawnienia do typów dokumentów
        /// </summary>
        bool PermissionDocumentType { get; }

        /// <summary>
        /// Czy dostępny jest przycisk usługi wsparcia
        /// </summary>
        bool VisibilityClientSupport { get; }

        /// <summary>
        /// Czy dostępny jest przycisk grupowania uprawnień
        /// </summary>
        bool VisibilityPermissionGroupsKh { get; }

        /// <summary>
        /// Czy dostępny jest przycisk powiadomień o zapłacie
        /// </summary>
        bool VisibilityPaymentNotification { get; }

        /// <summary>
        /// Czy dostępny jest przycisk rozszerzonego powiazania dokumentów listow przewozowych
        /// </summary>
        bool VisibilityExtendedLoadWB { get; }

        /// <summary>
        /// Czy firma ma aktywny moduł KSeF
        /// </summary>
        bool IsKSefIntegrationAvailable { get; }

        /// <summary>
        /// Licence code of the module, exposed next to the feature flags so callers can read it
        /// from the same switch object.
        /// </summary>
        string ModuleLicenceCode { get; }
        /// <summary>
        /// Licence number, read-only like the flags above.
        /// </summary>
        string LicenceNumber { get; }
    }
}

/*
 * Decides how a card index is shown for a given display name: single, tabular or switchable view.
 * The name is first mapped to a view number. An app-config setting wins, then the row for that
 * number in the visibility table, then a built-in default for the number. Table rows are cached in
 * memory, and the cache is dropped when a company closes or when an update notification arrives
 * through the subscription made on company open. Read failures are counted in a static counter
 * that makes later calls skip the database and answer SingleView.
 */
using Prism.Events;
using PrilaDex.App.Interfaces.BasUpdate;
using PrilaDex.App.Interfaces.Events;
using PrilaDex.Common.Interfaces.CardIndex;
using PrilaDex.Common.Tools;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PrilaDex.Handel.Dal.Repositories
{
    public class CardIndexViewSelectorRepository : ICardIndexViewSelector
    {
        /// <summary>
        /// Delivers company open and close events to OnCompanyStateChange on a background thread.
        /// </summary>
        private readonly CompanyStateChangeNotification notification;
        /// <summary>
        /// Lazy, so the helper is only created when OnCompanyStateChange first reads Value.
        /// </summary>
        readonly System.Lazy<BasUpdateHelper> basUpdateHelper;

        /// <summary>
        /// Holds all rows of the visibility table, loaded on first lookup. Null means not loaded,
        /// which forces a reload on the next read.
        /// </summary>
        IList<CardIndexVisibility> cardIndexVisibilityCache = null;

        /// <summary>
        /// Static, so every instance shares it. Each failed read adds one, and each later call
        /// spends one by returning SingleView without touching the database.
        /// </summary>
        static int ExceptionPenaltyCounter = 0;

        public CardIndexViewSelectorRepository(IEventAggregator aggregator, Lazy<BasUpdateHelper> basUpdateHelper) {
            notification = new CompanyStateChangeNotification(aggregator);
            notification.Subscribe(OnCompanyStateChange, ThreadOption.BackgroundThread);
            this.basUpdateHelper = basUpdateHelper;
        }

        /// <summary>
        /// Opening a company subscribes to update notifications, which clear the cache. Closing a
        /// company drops the cache and unsubscribes, so the next company's rows are read fresh.
        /// </summary>
        private void OnCompanyStateChange(CompanyStateChange status) {
            switch (status) {
                case CompanyStateChange.CompanyOpened:
                    basUpdateHelper.Value.Subscribe(OnBasUpdate, "ZZ");
                    break;
                case CompanyStateChange.CompanyClosed:
                    cardIndexVisibilityCache = null;
                    basUpdateHelper.Value.UnSubscribe();
                    break;
            }
        }

        private void OnBasUpdate(BasUpdateInfoEx infoEx) {
            cardIndexVisibilityCache = null;
        }

        /// <summary>
        /// A name missing from the mapping becomes Unknown and, with nothing configured for it,
        /// ends up as SingleView through the default branch.
        /// </summary>
        public CardIndexViewVisibility GetViewVisibility(string cardIndexName)
        {
            var cardIndexNumber = GetCardIndexViewNumberFromName(cardIndexName);
            // A new app-config reader is created on each call, and any non-null value it gives
            // overrides both the database and the defaults.
            var visibilityFromAppConfig = new CardIndexViewSelectorAppConfigRepository().GetViewVisibility(cardIndexName);
            if (visibilityFromAppConfig != null) {
                return visibilityFromAppConfig.Value;
            }
            // While the penalty counter is positive this returns SingleView rather than null, so
            // the default below is not reached.
            var visibilityType = ReadVisibilitySettings((int)cardIndexNumber);
            if (visibilityType.HasValue)
                return visibilityType.Value;
            return CardIndexVisibilityDefaultValue(cardIndexNumber);
        }

        /// <summary>
        /// Only SaleDocument, ForeignOrderDocument, InventoryDocument, ContractorDetails and
        /// ProductDetails default to TabularView. Every other number falls to SingleView, including
        /// Unknown and numbers with no case of their own such as PurchaseDocument.
        /// </summary>
        private CardIndexViewVisibility CardIndexVisibilityDefaultValue(CardIndexViewNumber cardIndexNumber) {
            var visibilityType = CardIndexViewVisibility.SingleView;
            switch (cardIndexNumber) {
                case CardIndexViewNumber.SaleDocuments:
                case CardIndexViewNumber.ForeignOrderDocuments:
                case CardIndexViewNumber.InventoryDocuments:
                case CardIndexViewNumber.PurchaseDocuments:
                case CardIndexViewNumber.OwnOrderDocuments:
                case CardIndexViewNumber.Contractors:
                case CardIndexViewNumber.Products:
                case CardIndexViewNumber.DeliveryDocuments:
                case CardIndexViewNumber.ReservationDocuments:
                    visibilityType = CardIndexViewVisibility.SingleView;
                    break;
                case CardIndexViewNumber.SaleDocument:
                case CardIndexViewNumber.ForeignOrderDocument:
                    visibilityType = CardIndexViewVisibility.TabularView;
                    break;
                case CardIndexViewNumber.PeriodicSaleReports:
                    visibilityType = CardIndexViewVisibility.SingleView;
                    break;
                case CardIndexViewNumber.InventoryDocument:
                    visibilityType = CardIndexViewVisibility.TabularView;
                    break;
                case CardIndexViewNumber.PaymentDocuments:
                    visibilityType = CardIndexViewVisibility.SingleView;
                    break;
                case CardIndexViewNumber.ContractorDetails:
                case CardIndexViewNumber.ProductDetails:
                    visibilityType = CardIndexViewVisibility.TabularView;
                    break;
                case CardIndexViewNumber.IncorrectlyMigratedDocuments:
                    visibilityType = CardIndexViewVisibility.SingleView;
                    break;
                default:
                    visibilityType = CardIndexViewVisibility.SingleView;
                    break;
            }
            return visibilityType;
        }

        private CardIndexViewVisibility CardIndexVisibilityDebugDefaultValue(CardIndexViewNumber cardIndexNumber) {
            var visibilityType = CardIndexViewVisibility.SwitchableView;
            switch (cardIndexNumber) {
                case CardIndexViewNumber.SaleDocuments:
                case CardIndexViewNumber.ForeignOrderDocuments:
                case CardIndexViewNumber.InventoryDocuments:
                case CardIndexViewNumber.PurchaseDocuments:
                case CardIndexViewNumber.OwnOrderDocuments:
                case CardIndexViewNumber.Contractors:
                case CardIndexViewNumber.Products:
                case CardIndexViewNumber.DeliveryDocuments:
                case CardIndexViewNumber.ReservationDocuments:
                    visibilityType = CardIndexViewVisibility.SingleView;
                    break;
                case CardIndexViewNumber.SaleDocument:
                case CardIndexViewNumber.ForeignOrderDocument:
                case CardIndexViewNumber.InventoryDocument:
                    visibilityType = CardIndexViewVisibility.TabularView;
                    break;
                case CardIndexViewNumber.PaymentDocuments:
                    visibilityType = CardIndexViewVisibility.SingleView;
                    break;
                case CardIndexViewNumber.ContractorDetails:
                case CardIndexViewNumber.ProductDetails:
                    visibilityType = CardIndexViewVisibility.TabularView;
                    break;
                default:
                    visibilityType = CardIndexViewVisibility.SingleView;
                    break;
            }
            return visibilityType;
        }

        /// <summary>
        /// Matches the exact string, case and diacritics included, since a C# string switch is
        /// ordinal. Several names share one number: "Rezerwacje" and "Rezerwacja" both give
        /// ReservationDocuments, and "Dostawy" and "Dokument dostawy" both give DeliveryDocuments.
        /// Any unlisted name gives Unknown.
        /// </summary>
        private CardIndexViewNumber GetCardIndexViewNumberFromName(string cardIndexName)
        {
            var cardIndexNumber = CardIndexViewNumber.Unknown;
            switch (cardIndexName) {
                case "Kontrahenci":
                    cardIndexNumber = CardIndexViewNumber.Contractors;
                    break;
                case "Towary":
                    cardIndexNumber = CardIndexViewNumber.Products;
                    break;
                case "Zamówienia obce":
                    cardIndexNumber = CardIndexViewNumber.ForeignOrderDocuments;
                    break;
                case "Zamówienia własne":
                    cardIndexNumber = CardIndexViewNumber.OwnOrderDocuments;
                    break;
                case "Zakup":
                    cardIndexNumber = CardIndexViewNumber.PurchaseDocuments;
                    break;
                case "Sprzedaż":
                    cardIndexNumber = CardIndexViewNumber.SaleDocuments;
                    break;
                case "Magazyn":
                    cardIndexNumber = CardIndexViewNumber.InventoryDocuments;
                    break;
                case "Rezerwacje":
                    cardIndexNumber = CardIndexViewNumber.ReservationDocuments;
                    break;
                case "Dostawy":
                    cardIndexNumber = CardIndexViewNumber.DeliveryDocuments;
                    break;
                case "Dokument sprzedaży":
                    cardIndexNumber = CardIndexViewNumber.SaleDocument;
                    break;
                case "Dokument zakupu":
                    cardIndexNumber = CardIndexViewNumber.PurchaseDocument;
                    break;
                case "Zamówienie obce":
                    cardIndexNumber = CardIndexViewNumber.ForeignOrderDocument;
                    break;
                case "Zamówienie własne":
                    cardIndexNumber = CardIndexViewNumber.OwnOrderDocument;
                    break;
                case "Dokument magazynowy":
                    cardIndexNumber = CardIndexViewNumber.InventoryDocument;
                    break;
                case "Rezerwacja":
                    cardIndexNumber = CardIndexViewNumber.ReservationDocuments;
                    break;
                case "Dokument dostawy":
                    cardIndexNumber = CardIndexViewNumber.DeliveryDocuments;
                    break;
                case "Płatności":
                    cardIndexNumber = CardIndexViewNumber.PaymentDocuments;
                    break;
                case "Kontrahent":
                    cardIndexNumber = CardIndexViewNumber.ContractorDetails;
                    break;
                case "Towar":
                    cardIndexNumber = CardIndexViewNumber.ProductDetails;
                    break;
                case "Raporty okresowe":
                    cardIndexNumber = CardIndexViewNumber.PeriodicSaleReports;
                    break;
                case "Sprzedaż - pozycje":
                    cardIndexNumber = CardIndexViewNumber.SalePositionsDocuments;
                    break;
                case "Zamówienia obce - pozycje":
                    cardIndexNumber = CardIndexViewNumber.ForeignOrderPositionsDocuments;
                    break;
                case "Zamówienia własne - pozycje":
                    cardIndexNumber = CardIndexViewNumber.OwnOrderPositionsDocuments;
                    break;
                case "Cenniki":
                    cardIndexNumber = CardIndexViewNumber.PriceLists;
                    break;
                case "Historia wysyłki":
                    cardIndexNumber = CardIndexViewNumber.KSeFSendingHistory;
                    break;
                default:
                    cardIndexNumber = CardIndexViewNumber.Unknown;
                    break;
            }
            return cardIndexNumber;
        }

        /// <summary>
        /// Returns the stored visibility for the numeric card-index id. It returns null when no row
        /// exists for that id, and SingleView while penalized or after an error.
        /// </summary>
        private CardIndexViewVisibility? ReadVisibilitySettings(int cardIndexId) {
            // Example: after one exception the counter is 1. The next call decrements it to 0 and
            // returns SingleView, and the call after that tries the database again.
            if (0 < ExceptionPenaltyCounter) {
                ExceptionPenaltyCounter--;
                return CardIndexViewVisibility.SingleView; ; 
            }

            try {
                if (cardIndexVisibilityCache == null) {
                    // The context is disposed right after loading, so later lookups search only
                    // the in-memory list.
                    using (var visibilityContext = new CardIndexVisibilityDbContext()) {
                        cardIndexVisibilityCache = visibilityContext.Set<CardIndexVisibility>().ToList();
                    }
                }

                // If the table holds several rows for one index, the first one in the list wins.
                var visibility = cardIndexVisibilityCache.FirstOrDefault(c => c.CardIndex == cardIndexId);

                return visibility?.VisibilityType;
            }catch(Exception exc) {
                // A failed load leaves the cache null, so the first read after the penalty reloads
                // the whole table.
                ++ExceptionPenaltyCounter;
                return CardIndexViewVisibility.SingleView;
            }
        }
    }
}

// Part of the card-index layer (PrilaDex.Common.Controls.Helpers) that no part of the first commit holds;
// written from its callers (001 NewDocumentHelper, 003 NewOfferSQLModule): what the side bars of a card
// index have selected (the kind and the catalog), read from the card index's view model, for the form
// of a new item opened from that card index.
using System.Linq;
using PrilaDex.App.Interfaces.DTO;
using PrilaDex.Common.Application.ViewModels.CardIndex;
using PrilaDex.Common.Application.ViewModels.SideBars;
using PrilaDex.Common.Controls.Views;
using PrilaDex.Common.Interfaces;

namespace PrilaDex.Common.Controls.Helpers
{
    public static class CardIndexPluginsDataHelper
    {
        /// <summary>Id of the kind selected in the kinds side bar of the command's card index; null when none is.</summary>
        public static int? GetSelectedKindId(CardIndexCommandParam commandParam, bool anySideBar = false)
        {
            var kindsSideBar = SideBarsOf(commandParam?.GetInterface<CardIndexControl>()).OfType<SideBarKindsViewModel>().FirstOrDefault();
            // The selected kind is held by the typed side bar (SideBarKindsViewModel<TKind>).
            var kind = kindsSideBar?.GetType().GetProperty("SelectedKind")?.GetValue(kindsSideBar, null) as ICartIndexKind;
            return kind?.Id;
        }

        /// <summary>The kind of type TKind selected in the kinds side bar of the card index; null when none is.</summary>
        public static TKind GetSelectedKind<TDto, TKind>(CardIndexControl cardIndex, bool anySideBar = false)
            where TDto : class
            where TKind : class, ICartIndexKind, new()
        {
            return SideBarsOf(cardIndex).OfType<SideBarKindsViewModel<TKind>>().FirstOrDefault()?.SelectedKind;
        }

        /// <summary>Id of the catalog selected in the catalogs side bar of the command's card index; null when none is.</summary>
        public static int? GetSelectedCatalogId(CardIndexCommandParam commandParam, bool anySideBar = false)
        {
            return GetSelectedCatalogId(commandParam?.GetInterface<CardIndexControl>(), anySideBar);
        }

        /// <summary>Id of the catalog selected in the catalogs side bar of the card index; null when none is.</summary>
        public static int? GetSelectedCatalogId(CardIndexControl cardIndex, bool anySideBar = false)
        {
            return SideBarsOf(cardIndex).OfType<SideBarCatalogsViewModel>().FirstOrDefault()?.SelectedCatalog?.Id;
        }

        private static System.Collections.Generic.IEnumerable<object> SideBarsOf(CardIndexControl cardIndex)
        {
            return (cardIndex?.DataContext as CardIndexViewModel)?.SideBars ?? Enumerable.Empty<object>();
        }
    }
}

using System.Collections.Generic;

namespace PrilaDex.Handel.Interfaces.Navigation.Pricing
{
    /// <summary>
    /// Opens price list windows.
    /// </summary>
    public interface IPricingNavigator
    {
        void NewPriceList();

        /// <summary>
        /// editable defaults to true; pass false to open the list read-only.
        /// </summary>
        void OpenPriceList(int priceListId, bool editable = true);

        void OpenPriceListsCardIndex();

        /// <summary>
        /// Opens window responsible for editing global prices of chosen products.
        /// </summary>
        void EditProductListPrice(List<int> selectedItemsIds);

        /// <summary>
        /// Opens window responsible for editing global marge values of chosen products.
        /// </summary>
        void EditProductListMarge(List<int> selectedItemsIds);
    }
}

using System.Collections.Generic;
using System.Windows.Controls;
using Contacts.BusinessLayer.Model;

namespace Contacts.ViewLayer.Offers.Orders
{
    /// <summary>
    /// The dialog that creates an order from an offer: the offer and the articles (with the quantities still to order).
    /// </summary>
    public class CreateOrderView : UserControl
    {
        public OfferEntity Offer { get; private set; }

        public List<OfferArticle> Articles { get; private set; } = new List<OfferArticle>();

        public void SetContext(List<OfferArticle> articles, OfferEntity offer)
        {
            Articles = articles;
            Offer = offer;
            Content = new DataGrid { ItemsSource = articles, IsReadOnly = true };
        }
    }
}

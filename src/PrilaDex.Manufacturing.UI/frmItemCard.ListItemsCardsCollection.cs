namespace PrilaDex.Manufacturing.UI
{
    // The item card's member that no designer piece of 020 declares: the constructor keeps in it the
    // data of the item-card list the card was opened from (UIListItemCards hands its grid's data source).
    public partial class frmItemCard
    {
        public object ListItemsCardsCollection { get; set; }
    }
}

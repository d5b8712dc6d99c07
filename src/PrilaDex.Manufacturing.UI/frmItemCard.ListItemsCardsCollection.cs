namespace PrilaDex.Manufacturing.UI
{
    public partial class frmItemCard
    {
        /// <summary>The rows of the item-card list the card was opened from (the list's grid data source).</summary>
        public object ListItemsCardsCollection { get; set; }
    }
}

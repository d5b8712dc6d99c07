namespace PrilaDex.Common.Interfaces.CardIndex
{
    public class CardIndexContextMenu
    {
    }
}

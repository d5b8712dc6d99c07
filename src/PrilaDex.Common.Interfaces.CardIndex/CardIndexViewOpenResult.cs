namespace PrilaDex.Common.Interfaces.CardIndex
{
    /// <summary>
    /// Whether a handler opened the form that a card index asked for.
    /// </summary>
    public class CardIndexViewOpenResult
    {
        public static readonly CardIndexViewOpenResult Handled = new CardIndexViewOpenResult(true);

        public static readonly CardIndexViewOpenResult NotHandled = new CardIndexViewOpenResult(false);

        public CardIndexViewOpenResult(bool formOpened)
        {
            FormOpened = formOpened;
        }

        public bool FormOpened { get; }
    }
}

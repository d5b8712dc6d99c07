namespace PrilaDex.App.Interfaces.DTO
{
    public enum CardIndexViewModel
    {
        ActiveFilterString,
    }
}

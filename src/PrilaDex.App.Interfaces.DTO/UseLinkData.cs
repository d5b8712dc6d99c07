namespace PrilaDex.App.Interfaces.DTO
{
    public class UseLinkData
    {
    }
}

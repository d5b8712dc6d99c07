namespace PrilaDex.App.Interfaces.Services
{
    public class ToggleButtonStateEvent
    {
    }
}

namespace PrilaDex.Common.Interfaces.DynamicDialogs.Definitions
{
    public interface IActionStateChanged
    {
    }
}

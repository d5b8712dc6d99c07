namespace PrilaDex.Common.Interfaces.DynamicDialogs.Definitions
{
    public class DynamicDialogBox
    {
    }
}

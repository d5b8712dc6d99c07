namespace PrilaDex.Common.Interfaces.DynamicDialogs
{
    public interface IDynamicDialogProvider
    {
    }
}

namespace PrilaDex.Common.Interfaces.DynamicDialogs
{
    public interface IDynamicDialog<T>
    {
    }
}

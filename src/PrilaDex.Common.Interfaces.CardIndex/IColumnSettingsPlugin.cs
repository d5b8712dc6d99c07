namespace PrilaDex.Common.Interfaces.CardIndex
{
    public interface IColumnSettingsPlugin<T>
    {
    }
}

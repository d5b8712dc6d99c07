namespace PrilaDex.Common.Wpf.Interfaces
{
    public interface IControlsFactory
    {
    }
}

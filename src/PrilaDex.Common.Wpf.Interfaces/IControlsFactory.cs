namespace PrilaDex.Common.Wpf.Interfaces
{
    /// <summary>
    /// Creates views with their dependencies.
    /// </summary>
    public interface IControlsFactory
    {
        T Create<T>();
    }
}

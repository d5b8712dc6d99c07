using Unity;

namespace PrilaDex.Common.Wpf.Interfaces
{
    /// <summary>
    /// Creates views with their dependencies from the program's container (e.g. the cloud settings
    /// window with its view model).
    /// </summary>
    public class ControlsFactory : IControlsFactory
    {
        private readonly IUnityContainer container;

        public ControlsFactory(IUnityContainer container)
        {
            this.container = container;
        }

        public T Create<T>() => container.Resolve<T>();
    }
}

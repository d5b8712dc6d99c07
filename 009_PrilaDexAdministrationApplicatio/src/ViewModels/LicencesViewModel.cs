/*
 * Keeps the Unity container passed to its constructor and has no other state or behaviour.
 */
using Unity;

namespace PrilaDex.Administration.ApplicationLayer.ViewModels
{
    public class LicencesViewModel
    {
        private IUnityContainer container;

        public LicencesViewModel(IUnityContainer container)
        {
            this.container = container;
        }
    }
}

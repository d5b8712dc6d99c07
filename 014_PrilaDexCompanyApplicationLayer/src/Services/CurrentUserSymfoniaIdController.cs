/*
 * Fronts ICurrentUserSymfoniaIdService for callers. The user name, the change event and the
 * user-change calls go straight to the service, while the change-user window comes from the UI
 * controller. The constructor links the two so every UserChanged raised by the service refreshes
 * the status strip with the current name.
 */
using System;
using System.Threading.Tasks;
using PrilaDex.Company.Interfaces.Services;

namespace PrilaDex.Company.ApplicationLayer.Services
{
    public class CurrentUserSymfoniaIdController : ICurrentUserSymfoniaIdController
    {
        private readonly ICurrentUserSymfoniaIdService _service;
        private readonly ICurrentUserSymfoniaIdUIController _uiController;

        public CurrentUserSymfoniaIdController(ICurrentUserSymfoniaIdService service, ICurrentUserSymfoniaIdUIController uiController)
        {
            _service = service;
            _uiController = uiController;

            _service.UserChanged += (s, e) =>
            {
                _uiController.UpdateStatusStrip(_service.UserName);
            };
        }

        public string UserName => _service.UserName;

        /// <summary>
        /// Handlers are attached to the service's event itself, so they fire alongside the
        /// status-strip update wired in the constructor.
        /// </summary>
        public event EventHandler UserChanged
        {
            add => _service.UserChanged += value;
            remove => _service.UserChanged -= value;
        }

        public void SetUser(string email) => _service.SetUser(email);

        public Task ChangeUser(bool verifyToken = false) => _service.ChangeUserAsync(verifyToken);

        public Task ShowChangeUserWindowAsync() => _uiController.ShowChangeUserWindowAsync();
    }
}

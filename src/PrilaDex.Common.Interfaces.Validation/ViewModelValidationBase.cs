using System;
using PrilaDex.App.Interfaces.Services;
using PrilaDex.Common.Wpf.ViewModel;

namespace PrilaDex.Common.Interfaces.Validation
{
    /// <summary>
    /// The base of the view models of forms that validate their data: the data annotation checks
    /// of ViewModelBase, and the signal hub that the parts of a form share.
    /// </summary>
    public class ViewModelValidationBase : ViewModelBase
    {
        private EventPubSubManager signalManager;
        private EventPubSubManager ownSignalManager;

        /// <summary>Raised when the form gets its signal hub.</summary>
        public event Action<EventPubSubManager> SignalManagerReady;

        /// <summary>The signal hub of the form (shared by its parts).</summary>
        public EventPubSubManager SignalManager
        {
            get { return signalManager; }
            set
            {
                signalManager = value;
                OnPropertyChanged();
                if (value != null)
                {
                    SignalManagerReady?.Invoke(value);
                }
            }
        }

        /// <summary>Whether validation errors are shown as the properties change.</summary>
        public bool PropertyChangedErrorsAllowed { get; set; }

        /// <summary>Creates the signal hub of the form, whose parts take it from here.</summary>
        protected void CreateMasterSignalManager(object eventAggregator)
        {
            ownSignalManager = EventPubSubManager.Create(eventAggregator);
            SignalManager = ownSignalManager;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Only the hub that this form created is ended; a part leaves its master's hub alone.
                ownSignalManager?.Dispose();
                ownSignalManager = null;
                signalManager = null;
            }

            base.Dispose(disposing);
        }
    }
}

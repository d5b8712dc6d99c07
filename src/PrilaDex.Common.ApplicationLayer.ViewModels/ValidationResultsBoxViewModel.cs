using PrilaDex.Common.Interfaces.Validation;
using PrilaDex.Common.Wpf.Validation.ErrorInformation;
using PrilaDex.Common.Wpf.ViewModel;

namespace PrilaDex.Common.ApplicationLayer.ViewModels
{
    /// <summary>
    /// The view model of the box that shows a validation result: the general message and its
    /// severity, the errors and warnings, and the captions of the two buttons.
    /// </summary>
    public class ValidationResultsBoxViewModel : ViewModelBase
    {
        private ErrorSeverity generalSeverity;
        private string generalValidationMessage;
        private ValidationResult errorsToDisplay;
        private string actionOK;
        private string actionCancel;

        public ErrorSeverity GeneralSeverity
        {
            get { return generalSeverity; }
            set { generalSeverity = value; OnPropertyChanged(); }
        }

        public string GeneralValidationMessage
        {
            get { return generalValidationMessage; }
            set { generalValidationMessage = value; OnPropertyChanged(); }
        }

        public ValidationResult ErrorsToDisplay
        {
            get { return errorsToDisplay; }
            set { errorsToDisplay = value; OnPropertyChanged(); }
        }

        /// <summary>The caption of the confirming button; empty hides it.</summary>
        public string ActionOK
        {
            get { return actionOK; }
            set { actionOK = value; OnPropertyChanged(); OnPropertyChanged(nameof(IsActionOKVisible)); }
        }

        /// <summary>The caption of the cancelling button; empty hides it.</summary>
        public string ActionCancel
        {
            get { return actionCancel; }
            set { actionCancel = value; OnPropertyChanged(); OnPropertyChanged(nameof(IsActionCancelVisible)); }
        }

        public bool IsActionOKVisible => !string.IsNullOrEmpty(ActionOK);

        public bool IsActionCancelVisible => !string.IsNullOrEmpty(ActionCancel);
    }
}

using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.CompilerServices;
using PrilaDex.Common.Wpf.Validation.Attributes;
using PrilaDex.Common.Wpf.Validation.ErrorInformation;

namespace PrilaDex.Common.Wpf.ViewModel
{
    /// <summary>
    /// The base of the view models: tells of property changes and checks the properties against
    /// their data annotations (IDataErrorInfo).
    /// </summary>
    public class ViewModelBase : INotifyPropertyChanged, IDataErrorInfo, IDisposable
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The errors of all the properties, one a line; empty when there are none. Both the data
        /// annotations and the view models' own validation attributes (Validation.Attributes, checks
        /// of severity Error) are checked.
        /// </summary>
        public virtual string Error
        {
            get
            {
                var results = new System.Collections.Generic.List<ValidationResult>();
                Validator.TryValidateObject(this, new ValidationContext(this), results, true);
                return string.Join(Environment.NewLine, results.Select(r => r.ErrorMessage)
                    .Concat(ValidationHelper.GetErrors(this).Where(a => a.Severity == ErrorSeverity.Error).Select(a => a.ErrorMessage)));
            }
        }

        /// <summary>The errors of the property, one a line; empty when there are none.</summary>
        public virtual string this[string columnName]
        {
            get
            {
                var property = GetType().GetProperty(columnName);
                if (property == null || property.GetIndexParameters().Length > 0)
                {
                    return string.Empty;
                }

                var results = new System.Collections.Generic.List<ValidationResult>();
                Validator.TryValidateProperty(property.GetValue(this), new ValidationContext(this) { MemberName = columnName }, results);
                return string.Join(Environment.NewLine, results.Select(r => r.ErrorMessage));
            }
        }

        public void Dispose()
        {
            Dispose(true);
            IsDisposed = true;
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>Called when the frame that shows the view model closes; derived view models release what they hold.</summary>
        public virtual void ClosingFrame()
        {
        }

        /// <summary>Whether Dispose has run (derived view models release what they hold once).</summary>
        public bool IsDisposed { get; private set; }
    }
}

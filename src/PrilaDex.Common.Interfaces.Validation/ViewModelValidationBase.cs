using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using PrilaDex.App.Interfaces.Services;
using PrilaDex.Common.Wpf.Attributes;
using PrilaDex.Common.Wpf.Validation.Attributes;
using PrilaDex.Common.Wpf.Validation.ErrorInformation;
using PrilaDex.Common.Wpf.ViewModel;

namespace PrilaDex.Common.Interfaces.Validation
{
    /// <summary>
    /// The base of the view models of forms that validate their data: the validation attributes of
    /// the properties and the registered policies give the errors of a property, kept until the
    /// property is validated again; a change of a [DirtyCheck] property makes the form dirty; and
    /// the signal hub that the parts of a form share.
    /// </summary>
    public class ViewModelValidationBase : ViewModelBase
    {
        private EventPubSubManager signalManager;
        private EventPubSubManager ownSignalManager;
        private bool isDirty;
        private readonly List<Func<ViewModelBase, string, List<ValidationErrorInfo>>> validationPolicies =
            new List<Func<ViewModelBase, string, List<ValidationErrorInfo>>>();
        private readonly Dictionary<string, List<ValidationErrorInfo>> validationErrors =
            new Dictionary<string, List<ValidationErrorInfo>>();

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

        /// <summary>Whether the data changed since it was loaded or saved.</summary>
        public bool IsDirty
        {
            get { return isDirty; }
            set
            {
                if (isDirty != value)
                {
                    isDirty = value;
                    base.OnPropertyChanged(nameof(IsDirty));
                }
            }
        }

        /// <summary>Whether the last validation of the properties found errors of any kind.</summary>
        public bool HasErrors => validationErrors.Values.Any(errors => errors.Count > 0);

        /// <summary>The kept errors of the property, one a line; the attribute checks when it has not been validated.</summary>
        public override string this[string columnName]
        {
            get
            {
                if (!validationErrors.ContainsKey(columnName))
                {
                    return base[columnName];
                }

                return string.Join(Environment.NewLine, KeptErrors().Where(e => e.PropertyName == columnName).Select(e => e.Message));
            }
        }

        /// <summary>Adds a check that gives the errors of a property (by the property's name).</summary>
        protected void RegisterValidationPolicy(Func<ViewModelBase, string, List<ValidationErrorInfo>> policy)
        {
            validationPolicies.Add(policy);
        }

        /// <summary>Validates every property and keeps the errors found.</summary>
        protected void ValidateAll()
        {
            validationErrors.Clear();
            foreach (var property in GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.CanRead && p.GetIndexParameters().Length == 0))
            {
                ValidateProperty(property.Name);
            }
        }

        /// <summary>Adds the kept errors to the result: warnings as warnings, information not at all, the rest as errors.</summary>
        protected void PutValidationErrorsToResult(ValidationResult validationResult)
        {
            foreach (var error in KeptErrors())
            {
                if (error.Severity == ErrorSeverity.Warning)
                {
                    validationResult.Warnings.Add(error.Message);
                }
                else if (error.Severity != ErrorSeverity.Information)
                {
                    validationResult.Errors.Add(error.Message);
                }
            }
        }

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            var property = propertyName == null ? null : GetType().GetProperty(propertyName);
            if (property != null && property.IsDefined(typeof(DirtyCheckAttribute), true))
            {
                IsDirty = true;
            }

            if (PropertyChangedErrorsAllowed && property != null)
            {
                ValidateProperty(propertyName);
            }

            base.OnPropertyChanged(propertyName);
        }

        /// <summary>The kept errors, each once (a policy may tell of one property while another is validated).</summary>
        private IEnumerable<ValidationErrorInfo> KeptErrors()
        {
            return validationErrors.Values.SelectMany(errors => errors)
                .GroupBy(e => new { e.PropertyName, e.Message, e.Severity })
                .Select(g => g.First());
        }

        private void ValidateProperty(string propertyName)
        {
            var property = GetType().GetProperty(propertyName);
            var errors = new List<ValidationErrorInfo>();
            if (property != null && property.GetIndexParameters().Length == 0)
            {
                foreach (var attribute in property.GetCustomAttributes<ValidationAttribute>(true))
                {
                    if (attribute is IValidationByReflectionAttribute byReflection)
                    {
                        byReflection.PropertyToCheck = property;
                        byReflection.ViewModel = this;
                    }

                    if (!attribute.IsValid(property.GetValue(this)))
                    {
                        errors.Add(new ValidationErrorInfo { PropertyName = propertyName, Message = attribute.ErrorMessage, Severity = attribute.Severity });
                    }
                }
            }

            foreach (var policy in validationPolicies)
            {
                errors.AddRange(policy(this, propertyName) ?? new List<ValidationErrorInfo>());
            }

            validationErrors[propertyName] = errors;
        }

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

        /// <summary>Marks the form dirty whenever rows are added to, removed from or moved in the collection.</summary>
        protected void TrackIsObservableCollectionDirty(INotifyCollectionChanged collection)
        {
            if (collection != null)
            {
                collection.CollectionChanged -= TrackedCollectionChanged;
                collection.CollectionChanged += TrackedCollectionChanged;
            }
        }

        /// <summary>Stops marking the form dirty on changes of the collection.</summary>
        protected void UntrackIsObservableCollectionDirty(INotifyCollectionChanged collection)
        {
            if (collection != null)
            {
                collection.CollectionChanged -= TrackedCollectionChanged;
            }
        }

        private void TrackedCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            IsDirty = true;
        }
    }
}

using System.Reflection;
using PrilaDex.Common.Wpf.ViewModel;

namespace PrilaDex.Common.Wpf.Validation.Attributes
{
    /// <summary>
    /// A validation attribute that is given the property it checks and its view model.
    /// </summary>
    public interface IValidationByReflectionAttribute
    {
        PropertyInfo PropertyToCheck { get; set; }

        ViewModelBase ViewModel { get; set; }
    }
}

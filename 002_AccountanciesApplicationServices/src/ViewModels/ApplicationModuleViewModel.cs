/*
 * Plain bindable holder for one application module's id, names, install path and default
 * executable name; the auto-properties raise no change notifications.
 */
using PrilaDex.Common.Wpf.ViewModel;
using System.ComponentModel.DataAnnotations;

namespace Accountancies.ApplicationServices.ViewModels
{
    public class ApplicationModuleViewModel : ViewModelBase
    {
        public int Id { get; set; }

        public string ShortName { get; set; }

        public string FullName { get; set; }

        public string Path { get; set; }

        public string DefaultExeFileName { get; set; }
    }
}

/*
 * Backs the administrator card index. It exposes the injected company-module list source for the
 * view to query, and the injected CompanyModule command plugins as an ObservableCollection of
 * ICommand. Both are set once in the constructor; the view model itself does not load or filter
 * data.
 */
using Accountancies.BusinessServices.Entities;
using Accountancies.Interfaces.Sources;
using Microsoft.Practices.Prism.Commands;
using PrilaDex.App.Interfaces;
using PrilaDex.App.Interfaces.Commands;
using PrilaDex.Common.Wpf.Commands;
using PrilaDex.Common.Wpf.ViewModel;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace Accountancies.ApplicationServices.ViewModels
{
    public class CompanyModuleCardIndexViewModel : ViewModelBase
    {
        private ICompanyModuleListQueryableSource companyModuleListQueryableSource;
        private ObservableCollection<ICommand> commands;

        public CompanyModuleCardIndexViewModel(ICompanyModuleListQueryableSource companyModuleListQueryableSource,
            IEnumerable<ICommandPlugin<CompanyModule>> companyModuleCommands
            )
            : base()
        {
            this.companyModuleListQueryableSource = companyModuleListQueryableSource;
            // Each plugin is copied into the collection in the order the injected sequence yields
            // it.
            this.Commands = new ObservableCollection<ICommand>(companyModuleCommands);
        }

        public string HeaderInfo { get { return "Administrator"; } }

        public ICompanyModuleListQueryableSource Source { get { return companyModuleListQueryableSource; } }


        /// <summary>
        /// The setter raises no PropertyChanged, so a bound view sees changes to the collection's
        /// contents but not a replacement of the whole collection.
        /// </summary>
        public ObservableCollection<ICommand> Commands
        {
            get
            {
                return this.commands;
            }
            set
            {
                this.commands = value;
            }
        }
    }
}

/*
 * Manages a configuration view for external application modules, keyed by module name, each with
 * an executable path and file name. The service's Load result is held twice. _items is the working
 * set, and _copyItems is the baseline that CheckChanges compares against when the view closes.
 * Each module property lazily wraps its dictionary entry in a ModulesValidationViewModel cached in
 * supportedModels, and KIP_RDF is created with KIP_KIP as its parent. A scan either fills only
 * empty paths for one product line or replaces the whole working set. SaveChanges persists the
 * working set, reloads both dictionaries and raises OnSaveSucceed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Accountancies.Interfaces.ApplicationModules;
using PrilaDex.Common.Wpf.Commands;
using PrilaDex.Common.Wpf.ViewModel;
using Accountancies.BusinessServices.DTO;
using System.Windows;
using DevExpress.Xpf.Core;
using Accountancies.BusinessServices.Entities;
using Accountancies.BusinessServices.Enums;
using PrilaDex.App.Interfaces;
using System.Windows.Controls;
using PrilaDex.App.Interfaces.Enums;
using PrilaDex.App.Interfaces.Commands;
using Accountancies.Companies.Interfaces.Services;

namespace Accountancies.ApplicationServices.ViewModels
{
    public class ApplicationModuleConfigurationViewModel : ViewModelBase, IInformClose
    {

        /// <summary>
        /// Built from the injected command plugins and exposed for binding.
        /// </summary>
        private ObservableCollection<ICommand> _commands;

        public ObservableCollection<ICommand> Commands
        {
            get { return _commands; }
            set { this._commands = value; }
        }

        private IShellNavigator _navigator;

        private readonly IApplicationModuleService _applicationModuleService;

        /// <summary>
        /// Working module entries by name; SearchForAll and SaveChanges replace the whole
        /// dictionary.
        /// </summary>
        private Dictionary<string, ApplicationModuleDto> _items;

        /// <summary>
        /// Baseline used only by CheckChanges; refreshed after each save.
        /// </summary>
        private Dictionary<string, ApplicationModuleDto> _copyItems;

        public bool newApp = false;

        /// <summary>
        /// Each module property returns the cached wrapper for its key. A key missing from _items
        /// gives a wrapper built with null details, and that wrapper is cached too.
        /// </summary>
        public ModulesValidationViewModel Symfonia_FKP
        {
            get { return Get("Symfonia_FKP"); }
        }
        public ModulesValidationViewModel Symfonia_MKP
        {
            get { return Get("Symfonia_MKP"); }
        }

        public ModulesValidationViewModel Symfonia_KDP
        {
            get { return Get("Symfonia_KDP"); }
        }
        public ModulesValidationViewModel Symfonia_STP
        {
            get { return Get("Symfonia_STP"); }
        }

        public ModulesValidationViewModel Symfonia_HMP
        {
            get { return Get("Symfonia_HMP"); }
        }
        public ModulesValidationViewModel SymfoniaErp_FKF
        {
            get { return Get("SymfoniaErp_FKF"); }
        }
        public ModulesValidationViewModel SymfoniaErp_KIP
        {
            get { return Get("SymfoniaErp_KIP"); }
        }
        public ModulesValidationViewModel SymfoniaErp_STF
        {
            get { return Get("SymfoniaErp_STF"); }
        }
        public ModulesValidationViewModel SymfoniaErp_RDF
        {
            get { return Get("SymfoniaErp_RDF"); }
        }
        public ModulesValidationViewModel SymfoniaErp_HMF
        {
            get { return Get("SymfoniaErp_HMF"); }
        }

        public ModulesValidationViewModel Sage50c_FKF
        {
            get { return Get("Sage50c_FKF"); }
        }
        public ModulesValidationViewModel Sage50c_STF
        {
            get { return Get("Sage50c_STF"); }
        }
        public ModulesValidationViewModel Sage50c_RDF
        {
            get { return Get("Sage50c_RDF"); }
        }
        public ModulesValidationViewModel Sage50c_HMF
        {
            get { return Get("Sage50c_HMF"); }
        }
        public ModulesValidationViewModel KIP_KIP
        {
            get { return Get("KIP_KIP"); }
        }
        public ModulesValidationViewModel KIP_RDF
        {
            // KIP_KIP is read first as the argument, so the parent wrapper exists before the child
            // is created.
            get { return GetWithParent("KIP_RDF", KIP_KIP); }
        }

        /// <summary>
        /// Entries are never removed or rebuilt, so a wrapper keeps the details object it was
        /// created with even after _items is replaced.
        /// </summary>
        private Dictionary<string, ModulesValidationViewModel> supportedModels = new Dictionary<string, ModulesValidationViewModel>();

        private Companies.Interfaces.Services.IProcessService processService;

        public ApplicationModuleConfigurationViewModel(IApplicationModuleService applicationModuleService, 
            IEnumerable<ICommandPlugin<ApplicationModule>> applicationModuleCommands, IShellNavigator navigator, Companies.Interfaces.Services.IProcessService processService)
        {
            this._commands = new ObservableCollection<ICommand>(applicationModuleCommands);
            this._applicationModuleService = applicationModuleService;
            this._navigator = navigator;
            this._items = applicationModuleService.Load();
            this._copyItems = applicationModuleService.Load();
            this.OnApplicationModulesChanged();
            this.processService = processService;
        }

        /// <summary>
        /// Creates and caches the wrapper on the first request; the ternary on TryGetValue gives
        /// null details when the key is absent.
        /// </summary>
        private ModulesValidationViewModel Get(string name)
        {
            if (!supportedModels.ContainsKey(name))
            {
                ApplicationModuleDto details = _items.TryGetValue(name, out details) ? details : null;

                supportedModels.Add(name, new ModulesValidationViewModel(details, processService));
            }

            return supportedModels[name];
        }

        private ModulesValidationViewModel GetWithParent(string name, ModulesValidationViewModel parent)
        {
            if (!supportedModels.ContainsKey(name))
            {
                ApplicationModuleDto details = _items.TryGetValue(name, out details) ? details : null;

                supportedModels.Add(name, new ModulesValidationViewModel(details, processService, parent));
            }

            return supportedModels[name];
        }

        /// <summary>
        /// Raises PropertyChanged using each module key as the property name, which matches the
        /// module property names, so bindings read those properties again.
        /// </summary>
        private void OnApplicationModulesChanged()
        {
            foreach (string key in _items.Keys)
            {
                this.OnPropertyChanged(key);
            }
        }

        public string HeaderInfo
        {
            get
            {
                return "Aplikacje";
            }
        }

        /// <summary>
        /// Returns All when no tab is selected, otherwise the tab's Tag unboxed to the enum. A
        /// selected tab with no Tag throws, and so does a Tag of an incompatible type.
        /// </summary>
        private ModuleProductLineEnum GetModuleProductLineEnumForTab(DXTabItem dxTabItem)
        {
            ModuleProductLineEnum moduleProductLineEnum = ModuleProductLineEnum.All;
            if (dxTabItem != null)
            {
                if (dxTabItem.Tag != null)
                    moduleProductLineEnum = (ModuleProductLineEnum)dxTabItem.Tag;
                else
                    throw new Exception("Wybrana zakładka nie jest skojarzona z żadną linią produktu.");
            }
            return moduleProductLineEnum;
        }




        public ICommand SearchForNewOnlyCommand
        {
            get
            {
                return new RelayCommand(x =>
               {
                   this.SearchForNewOnly(GetModuleProductLineEnumForTab(SelectedTabItem));
               },
                    x => { return true; });
            }
        }
        /// <summary>
        /// Set by the view to the current tab and read when SearchForNewOnlyCommand runs.
        /// </summary>
        public DXTabItem SelectedTabItem { get; set; }

        public ModuleProductLineEnum ModuleProductLineEnumMyProperty { get; set; }


        /// <summary>
        /// Scans the given product line and copies a found entry only into a slot whose Path is
        /// blank; entries that already have a path are kept. A found key with an empty Path in
        /// _items is replaced even when the scan also found no path, but then found stays false.
        /// Indexing _items throws KeyNotFoundException if the scan returns a key that _items lacks.
        /// </summary>
        public void SearchForNewOnly(ModuleProductLineEnum productLine = ModuleProductLineEnum.All)
        {

            var foundExceutables = _applicationModuleService.ScanForExecutables(productLine);
            bool found = false;

            foreach (var applicationModuleName in foundExceutables.Keys)
            {
                // aktualizowane są jedynie wpisy, które nie mają ustawionej ścieżki
                if (string.IsNullOrWhiteSpace(this._items[applicationModuleName].Path))
                {
                    this._items[applicationModuleName] = foundExceutables[applicationModuleName];

                    if (!string.IsNullOrWhiteSpace(foundExceutables[applicationModuleName].Path))
                    {
                        // jeżeli wpis został odnaleziony i model istnieje to należy zaktualizować ścieżkę
                        if (this.supportedModels.ContainsKey(applicationModuleName))
                        {
                            // The cached wrapper does not read _items again, so its Path is set
                            // here. Keys with no wrapper created yet get only the dictionary
                            // update and do not count as found.
                            this.supportedModels[applicationModuleName].Path = this._items[applicationModuleName].Path;
                            found = true;
                            this.OnPropertyChanged(applicationModuleName);
                        }
                    }
                }
            }

            DXMessageBox.Show(found ? Accountancies.BusinessServices.Resources.StatementResource.FoundNewApplications : Accountancies.BusinessServices.Resources.StatementResource.NotFoundNewApplications,
                                                     Accountancies.BusinessServices.Resources.StatementResource.ApplicationName, MessageBoxButton.OK, MessageBoxImage.Information);
        }

        public ICommand SearchForAllCommand
        {
            get
            {
                return new RelayCommand(x => this.SearchForAll(), x => { return true; });
            }
        }

        /// <summary>
        /// Replaces the whole working set with a full scan, discarding unsaved edits and paths
        /// already set; the cached wrappers are not rebuilt.
        /// </summary>
        public void SearchForAll()
        {
            this._items = this._applicationModuleService.ScanForExecutables();
            this.OnApplicationModulesChanged();
        }

        public ICommand SaveChangesCommand
        {
            get
            {
                return new RelayCommand(x => this.SaveChanges(), x => { return true; });
            }
        }

        /// <summary>
        /// Persists the working set, then reloads both it and the baseline from the service so they
        /// match what was stored, clears hasChanges and raises OnSaveSucceed.
        /// </summary>
        public void SaveChanges()
        {
            this._applicationModuleService.Save(this._items);
            this._items = this._applicationModuleService.Load();
            this.OnApplicationModulesChanged();
            this._copyItems = this._applicationModuleService.Load();
            hasChanges = false;
            SaveSucced();
        }

        private bool hasChanges = false;

        public bool HasChanges
        {
            get
            {
                if (hasChanges)
                    return true;
                return false;
            }
        }

        /// <summary>
        /// Sets hasChanges when any key present in both dictionaries differs in ExeFileName or
        /// Path; keys in only one dictionary are ignored. It does nothing once hasChanges is
        /// already true.
        /// </summary>
        public void CheckChanges()
        {
            if (!HasChanges)
            {
                foreach (KeyValuePair<string, ApplicationModuleDto> item in (this._copyItems))
                {
                    foreach (KeyValuePair<string, ApplicationModuleDto> item2 in (this._items))
                    {
                        if (item.Key == item2.Key)
                        {
                            if (item.Value.ExeFileName != item2.Value.ExeFileName || item.Value.Path != item2.Value.Path)
                            {
                                hasChanges = true;
                                // break leaves only the inner loop; the check below ends the outer
                                // one.
                                break;
                            }
                        }
                    }
                    if (hasChanges)
                        break;
                }
            }
        }

        /// <summary>
        /// Yes shows any Error through the navigator and stays open, otherwise saves and closes. No
        /// closes without saving, and any other answer keeps the view open.
        /// </summary>
        public bool CanClose()
        {
            this.CheckChanges();
            if (HasChanges)
            {
                MessageBoxResult messageBoxResult = DXMessageBox.Show(Accountancies.BusinessServices.Resources.StatementResource.ModifiedDateWhetherSave, Accountancies.BusinessServices.Resources.StatementResource.ApplicationName,
                     MessageBoxButton.YesNoCancel, MessageBoxImage.Question);

                if (messageBoxResult == MessageBoxResult.Yes)
                {
                    string error = this.Error;
                    if (!string.IsNullOrWhiteSpace(error))
                    {
                        this._navigator.ShowError(error);
                        return false;
                    }
                    this.SaveChanges();
                    return true;
                }
                if (messageBoxResult == MessageBoxResult.No)
                    return true;
                return false;
            }
            return true;
        }

    /// <summary>
    /// Raised by SaveSucced after SaveChanges completes.
    /// </summary>
    public event Action OnSaveSucceed;

    private void SaveSucced()
        {
            if (this.OnSaveSucceed != null)
            {
                this.OnSaveSucceed();
            }
        }
    }
}

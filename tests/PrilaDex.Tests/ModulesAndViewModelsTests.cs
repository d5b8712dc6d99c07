/*
 * Drives three view models and the external-module loader in-process. BackupSettings is an
 * in-memory settings service whose fields the tests inspect after saving. FolderBrowser is a
 * dialog that always confirms with a fixed path, handed to the view model through its service
 * container. The grid-layout test follows the save command's CanExecute as the name changes. The
 * module test copies this assembly to a temporary folder so the loader finds both module classes
 * and runs them on one container.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Input;
using DevExpress.Mvvm;
using DevExpress.Mvvm.POCO;
using PrilaDex.Administration.ApplicationLayer.ViewModels;
using PrilaDex.Administration.Interfaces.Services;
using PrilaDex.Handel.ApplicationLayer.ViewModels;
using PrilaDex.Reports.Services.Services.Api.ModuleLoader;
using Prism.Ioc;
using Prism.Modularity;
using Prism.Unity;
using Microsoft.Practices.Unity;
using Unity;
using Xunit;

namespace PrilaDex.Tests
{
    /// <summary>The parts' view models and external modules run through the DevExpress.Mvvm, Prism and old-Unity stand-ins.</summary>
    public class ModulesAndViewModelsTests
    {
        class BackupSettings : IBackupSettingsService
        {
            /// <summary>
            /// Public fields hold what the view model saved; the last-backup getters return null
            /// and their setters discard the value.
            /// </summary>
            public string Location; public int? Period; public bool? Active;
            public string GetBackupNetworkLocation() => Location;
            public void SetBackupNetworkLocation(string value) => Location = value;
            public int? GetBackupReminderPeriod() => Period;
            public void SetBackupReminderPeriod(int? value) => Period = value;
            public bool? GetIsBackupReminderActive() => Active;
            public void SetIsBackupReminderActive(bool? value) => Active = value;
            public string GetLastBackupName() => null;
            public void SetLastBackupName(string value) { }
            public string GetLastBackupPath() => null;
            public void SetLastBackupPath(string value) { }
            public string GetLastBackupDate() => null;
            public void SetLastBackupDate(string value) { }
        }

        class FolderBrowser : IFolderBrowserDialogService
        {
            public string StartPath { get; set; }
            public string ResultPath => "/srv/kopie";
            public bool ShowDialog() => true;
        }

        /// <summary>
        /// Commands are read by reflection from the runtime type, since ViewModelSource.Create
        /// returns a generated subclass that carries the command properties.
        /// </summary>
        static ICommand Command(object viewModel, string name) => (ICommand)viewModel.GetType().GetProperty(name).GetValue(viewModel);

        [Fact]
        public void BackupSettingsCommandsSaveThroughTheService()
        {
            var service = new BackupSettings { Location = "/mnt/stare", Period = 7, Active = false };
            var vm = ViewModelSource.Create(() => new BackupSettingsViewModel(service));
            var changed = new List<string>();
            ((INotifyPropertyChanged)vm).PropertyChanged += (s, e) => changed.Add(e.PropertyName);

            vm.ReminderPeriod = 30;
            Command(vm, "SaveCommand").Execute(null);
            Assert.Equal(7, service.Period); // the reminder is off: its period is not stored
            Assert.False(service.Active);
            Assert.True(vm.DialogResult);

            vm.IsBackupReminderActive = true;
            vm.BackupNetworkLocation = "/mnt/nowe";
            Command(vm, "SaveCommand").Execute(null);
            Assert.Equal(30, service.Period);
            Assert.Equal("/mnt/nowe", service.Location);
            // The order of raised changes is checked exactly: DialogResult appears once, as the
            // second save leaves it true, followed by the two properties set before that save.
            Assert.Equal(new[] { "ReminderPeriod", "DialogResult", "IsBackupReminderActive", "BackupNetworkLocation" }, changed);

            Command(vm, "CancelCommand").Execute(null);
            Assert.False(vm.DialogResult);
        }

        [Fact]
        public void BackupSettingsUseTheViewsServicesAndValidation()
        {
            var vm = ViewModelSource.Create(() => new BackupSettingsViewModel(new BackupSettings { Location = "/mnt/stare" }));
            // With no stored period the view model starts at 14 days.
            Assert.Equal(14, vm.ReminderPeriod);

            // The view hands its folder dialog to the view model, which opens it at the current location.
            var folder = new FolderBrowser();
            ((ISupportServices)vm).ServiceContainer.RegisterService(folder);
            Command(vm, "SelectBackupNetworkLocationCommand").Execute(null);
            Assert.Equal("/mnt/stare", folder.StartPath);
            Assert.Equal("/srv/kopie", vm.BackupNetworkLocation);

            var errors = (IDataErrorInfo)vm;
            // An empty string, not null, means the value is valid; a negative day count yields the
            // message.
            Assert.Equal("", errors["ReminderPeriod"]);
            vm.ReminderPeriod = -3;
            Assert.Equal("Nieprawidłowa liczba dni.", errors["ReminderPeriod"]);
        }

        [Fact]
        public void SaveLayoutCommandFollowsTheNameAndHandsItToTheDropDown()
        {
            var dropDown = new LayoutDropDownViewModel(null, null, null, null);
            var vm = new SaveGridLayoutViewModel(new Prism.Events.EventAggregator());
            bool? closed = null;
            vm.SetParent(dropDown);
            vm.CloseDialog = r => closed = r;
            int asked = 0;
            vm.SaveCommand.CanExecuteChanged += (s, e) => asked++;

            // Save stays disabled for an empty name and for a 21-character name. CanExecuteChanged
            // fires once for each of the two name assignments, which asked counts.
            Assert.False(vm.SaveCommand.CanExecute(null));
            vm.GridLayoutName = new string('x', 21);
            Assert.False(vm.SaveCommand.CanExecute(null));
            vm.GridLayoutName = "Mój układ";
            Assert.True(vm.SaveCommand.CanExecute(null));
            Assert.Equal(2, asked);

            // Saving hands the name to the drop-down given through SetParent and closes the dialog
            // with true.
            vm.SaveCommand.Execute(null);
            Assert.Equal("Mój układ", dropDown.NewGridLayoutName);
            Assert.True(closed);
        }

        // External modules of both Prism generations, found by 024's loader in a copy of this assembly.
        [Module(ModuleName = "New")]
        [ModuleDependency("Old")]
        public class NewModule : IModule
        {
            /// <summary>
            /// Registers a singleton through the new Prism registry so the test can check it is
            /// reachable through the old Unity interface too.
            /// </summary>
            public void RegisterTypes(IContainerRegistry containerRegistry) => containerRegistry.RegisterSingleton<ICollection<int>, List<int>>();
            /// <summary>
            /// Resolves the shared log and the named string that Old registers, so this works only
            /// if Old has initialized first.
            /// </summary>
            public void OnInitialized(IContainerProvider containerProvider) =>
                containerProvider.Resolve<List<string>>().Add("New sees " + containerProvider.Resolve<string>("registeredBy"));
        }

        [Microsoft.Practices.Prism.Modularity.Module(ModuleName = "Old")]
        public class OldModule : Microsoft.Practices.Prism.Modularity.IModule
        {
            private readonly Microsoft.Practices.Unity.IUnityContainer container;
            public OldModule(Microsoft.Practices.Unity.IUnityContainer container) { this.container = container; }
            public void Initialize()
            {
                container.Resolve<List<string>>().Add("Old");
                // Registers the named string that New reads in OnInitialized.
                container.RegisterInstance("registeredBy", "Old");
            }
        }

        [Fact]
        public void ExternalModulesStartInDependencyOrderOnOneContainer()
        {
            // A unique temp folder holds a renamed copy of this assembly and is deleted in finally
            // even when an assertion fails.
            var dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            File.Copy(typeof(ModulesAndViewModelsTests).Assembly.Location, Path.Combine(dir, "modules.dll"));
            try
            {
                var types = new ModuleLoader().GetExternalModulesType(dir).ToList();
                // Names are sorted before comparing so the check does not depend on the order the
                // loader returns.
                Assert.Equal(new[] { "NewModule", "OldModule" }, types.Select(t => t.Name).OrderBy(n => n));

                var container = new UnityContainerExtension();
                var log = new List<string>();
                container.RegisterInstance(log);
                var catalog = new ModuleCatalog();
                foreach (var t in types) catalog.AddModule(t);
                // Modules are added in the loader's order; New's dependency on Old must make the
                // manager initialize Old first, as the log then shows.
                new ModuleManager(container, catalog).Run();

                Assert.Equal(new[] { "Old", "New sees Old" }, log);
                var old = container.Resolve<Microsoft.Practices.Unity.IUnityContainer>();
                // Getting the same instance through both container interfaces shows both module
                // generations share one container.
                Assert.Same(container.Resolve<ICollection<int>>(), old.Resolve<ICollection<int>>());
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }
    }
}

/*
 * Wraps an ApplicationModuleDto for choosing a module's executable path and checking that file's
 * version. A child instance can be linked to a parent module. The child listens to the parent's
 * PropertyChanged, re-runs _CheckEnabled whenever the parent's Path changes, and removes that
 * handler in Dispose. IsModulesValid compares the selected file's version with the parent's, then
 * defers to IProcessService for the compatibility rule of the module's product line.
 */
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using Accountancies.BusinessServices.DTO;
using Accountancies.BusinessServices.Enums;
using Accountancies.BusinessServices.Resources;
using Accountancies.Companies.Interfaces.Services;
using PrilaDex.Common.Wpf.ViewModel;

namespace Accountancies.ApplicationServices.ViewModels
{
    public class ModulesValidationViewModel : ViewModelBase
    {
        private bool buttonEnabled = true;
        private ModulesValidationViewModel parentModel;
        private IProcessService processService;
        private ApplicationModuleDto applicationModule;

        public ModulesValidationViewModel(ApplicationModuleDto applicationModuleDto, IProcessService processService)
            : this(applicationModuleDto, processService, null)
        {
        }

        public ModulesValidationViewModel(ApplicationModuleDto applicationModuleDto, IProcessService processService, ModulesValidationViewModel parentModel)
        {
            this.processService = processService;
            this.applicationModule = applicationModuleDto;
            this.parentModel = parentModel;
            if (this.parentModel != null)
            {
                // The subscription lets the parent's event keep this child reachable until Dispose
                // removes it; the immediate _CheckEnabled applies the rule to the parent's current
                // path.
                this.parentModel.PropertyChanged += parentProperyChanged;
                _CheckEnabled();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.parentModel != null)
                {
                    this.parentModel.PropertyChanged -= parentProperyChanged;
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Only changes to the parent's "Path" re-run the check; other parent property changes are
        /// ignored.
        /// </summary>
        private void parentProperyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Path")
            {
                _CheckEnabled();
            }
        }

        /// <summary>
        /// Only an "RDF" module under a "KIP" parent whose file exists is affected. If that file's
        /// major version is above 19 (for example 20.x), the child's path is cleared and its button
        /// disabled. A missing file, a version of 19 or lower, or any other module pairing
        /// re-enables the button. The file is read again on each call.
        /// </summary>
        private void _CheckEnabled()
        {
            FileVersionInfo fileVersionInfoKIP = null;
            if (parentModel != null && applicationModule.ShortName == "RDF" && parentModel.ShortName == "KIP" && File.Exists(parentModel.Path))
            {
                fileVersionInfoKIP = FileVersionInfo.GetVersionInfo(parentModel.Path);
            }
            if (fileVersionInfoKIP != null && fileVersionInfoKIP.FileMajorPart > 19)
            {
                Path = string.Empty;
                ButtonEnabled = false;
            }
            else
            {
                ButtonEnabled = true;
            }
        }

        public bool ButtonEnabled
        {
            get
            {
                return this.buttonEnabled;
            }
            set
            {
                this.buttonEnabled = value;
                OnPropertyChanged("ButtonEnabled");
            }
        }

        /// <summary>
        /// ShortName, FullName and ExeFileName pass straight through to the DTO without change
        /// notification; only Path raises PropertyChanged, which linked children depend on.
        /// </summary>
        public string ShortName
        {
            get { return applicationModule.ShortName; }
            set { applicationModule.ShortName = value; }
        }

        public string FullName
        {
            get { return applicationModule.FullName; }
            set { applicationModule.FullName = value; }
        }

        public string ExeFileName
        {
            get { return applicationModule.ExeFileName; }
            set { applicationModule.ExeFileName = value; }
        }

        public string Path
        {
            get { return applicationModule.Path; }
            set
            {
                applicationModule.Path = value;
                OnPropertyChanged("Path");
            }
        }

        /// <summary>
        /// Builds SelectionData for the ModeleniaWutopia task from this module's name and path. The
        /// file version is read only when the path is non-blank and the file exists; otherwise it
        /// stays null in CompatibilityData.
        /// </summary>
        public bool IsModulesValid(out string message)
        {
            SelectionData selectionData = new SelectionData
            {
                ModuleShortName = ShortName,
                TaskType = TaskTypeEnum.ModeleniaWutopia,
                ExecutablePath = Path
            };

            FileVersionInfo fileVersionInfoSelected = null;
            if (!string.IsNullOrWhiteSpace(selectionData.ExecutablePath) && File.Exists(selectionData.ExecutablePath))
            {
                fileVersionInfoSelected = FileVersionInfo.GetVersionInfo(selectionData.ExecutablePath);
            }

            CompatibilityData compatibilityData = new CompatibilityData
            {
                ModuleShortName = selectionData.ModuleShortName,
                TaskType = selectionData.TaskType,
                FileVersionInfo = fileVersionInfoSelected
            };


            // When the parent's file exists, the selected version must not be lower than the
            // parent's in the major part or in the minor part. For example, parent 19.2 and
            // selected 19.1 fails with a message quoting 19.2. Past that check, the service's
            // result and message are returned as they are.
            if (parentModel != null && File.Exists(parentModel.Path))
            {
                FileVersionInfo fileVersionInfoParent = FileVersionInfo.GetVersionInfo(parentModel.Path);
                if (fileVersionInfoSelected.FileMajorPart < fileVersionInfoParent.FileMajorPart
                    || fileVersionInfoSelected.FileMinorPart < fileVersionInfoParent.FileMinorPart)
                {
                    message = string.Format("Wersja aplikacji nie może być niższa niż {0}.{1}", fileVersionInfoParent.FileMajorPart, fileVersionInfoParent.FileMinorPart);
                    return false;
                }
            }

            return processService.IsVersionHandledByAccValidation(
                compatibilityData,
                ProductLineEnumHelper.ConvertFromCommon(this.applicationModule.ProductLine),
                out message);
        }
    }
}

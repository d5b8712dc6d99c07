/*
 * Sets up the documents-system user interface at application start. Initialize runs its steps once
 * per process: it initializes the subject UI, the document UI and the automation service in that
 * order. It then installs UI plugins into the wizard, parser and status-bar services and can
 * optionally register home-page elements. InitializeNavigation calls Initialize and then registers
 * navigation groups, which private getters build lazily and keep in static fields. The groups
 * receive callbacks that fill them with help links, settings elements or automation task types.
 * HelpLinkElement opens a help topic by keyword and finds the help file through the registry.
 */
using System;
using System.Collections.Generic;
using PrilaDex.UI;
using System.Windows.Forms;

using PrilaDex.DocumentsSystem.Services;
using PrilaDex.DocumentsSystem.UI.Plugins;

using PrilaDex.Subjects.UI;

using PrilaDex.DocumentsRepository.UI;
using Symfonia.Common.Application;
using Symfonia.Common.DAL;
using PrilaDex.DocumentsSystem.UI.Forms;
using PrilaDex.DocumentsSystem.Services.Facades;
using PrilaDex.Automation.Service;
using PrilaDex.Tools;
using System.Runtime.InteropServices;
using PrilaDex.DocumentsSystem.UI.Controls;
using PrilaDex.Sign.UI.Plugins;
using PrilaDex.DocumentsSystem.Interfaces;
using System.Data.Common;
using PrilaDex.DocumentsSystem.Services.HomeElements;
using Microsoft.Win32;

namespace PrilaDex.DocumentsSystem.UI
{
    /// <summary>
    /// All state lives in static fields, so every caller shares the same initialization flag and
    /// the same navigation group instances.
    /// </summary>
    [Guid("AF92D6EC-289C-4F22-BB71-33EACA39654F")]
    public static class ApplicationUIManager
    {
        internal static readonly Guid NAVID_SETTINGS = new Guid("74ff1414-91f4-42d9-8841-aab5512b7615");
        private static readonly Guid NAVID_OPERATIONS = new Guid("e43a8d45-45e3-4765-a976-07d88ee24ab4");
        /// <summary>
        /// Used both as the lock object for Initialize and as its completion flag. It is set only
        /// after every step succeeds, so a failed run leaves it false and a later call starts again
        /// from the first step.
        /// </summary>
        private static Symfonia.Common.Defs.BoolLock _initialized = new Symfonia.Common.Defs.BoolLock(false);
        private static readonly Guid NAVID_AUTOMATION = new Guid("74d0f4aa-1427-4780-889f-31312f2bb061");
        private static readonly Guid NAVID_HOMEPAGE = new Guid("e83157fe-e6d4-4a6e-ac8d-fa2d133803d2");
        /// <summary>
        /// Guards against re-entry: C# locks are re-entrant, so a nested call on the same thread
        /// while Initialize is still running would get past the lock, and this flag makes that call
        /// return at once.
        /// </summary>
        private static bool _initializing = false;
        /// <summary>
        /// Returns at once if initialization is already done or is in progress on this thread.
        /// Otherwise it runs the steps in order and stops at the first reported error. Passing
        /// false for initializeHomePageElements skips only the home-page element registration.
        /// </summary>
        public static Symfonia.Common.Defs.IResult Initialize(bool initializeHomePageElements = true)
        {
            Symfonia.Common.Defs.CResult rv = new Symfonia.Common.Defs.CResult("ApplicationUIManager.Initialize");

            try
            {
                lock (_initialized)
                {
                    if (_initializing)
                    {
                        return rv;
                    }

                    if (_initialized)
                    {
                        return rv;
                    }

                    try
                    {
                        _initializing = true;
                        if (rv.Add(SubjectsUIManager.Initialize()).Error)
                        {
                            return rv;
                        }

                        if (rv.Add(DocumentsUIManager.Initialize()).Error)
                        {
                            return rv;
                        }

                        // Assigned after DocumentsUIManager.Initialize succeeds, and points the
                        // documents UI at the contractor form from the subjects UI, which was
                        // initialized first.
                        DocumentsUIManager.ShowSubject = new ShowContractorForm(SubjectsUIManager.ShowContractorForm);

                        if (rv.Add(AutomationDocumentsService.Initialize()).Error)
                        {
                            return rv;
                        }

                        // The results of these plugin installations are not checked here, so they
                        // cannot stop initialization.
                        SignWizardService.Initialize((ISignDataProviderPlugin)new UISignManagementPlugin());
                        PersonalizedUsersWizardService.Initialize((IPersonalizedUserUIProviderPlugin)new PersonalizedUserUIManagementPlugin());

                        ContractorWizardService.Initialize((IContractorDataProviderPlugin)new UIContracorManagementPlugin());
                        AgreementWizardService.Initialize((IAgreementDataProviderPlugin)new UIAgreementManagementPlugin());
                        DocumentsWizardService.Initialize(new DocumentsManagementPlugin());
                        

                        DocumentsXmlDataParser.InitializeParser((IXmlDataParser)new XmlDocumentDataParser());
                        StatusBarChangeManager.Initialize((IStatusBarChangeManagerPlugin)new Tools.UIStatusBarChangeManagerPlugin());


                        if (initializeHomePageElements)
                        {
                            // Each registration is checked, and an error returns before
                            // _initialized is set.
                            if (rv.Add(HomePageService.RegisterElement((IHomePageElement)new PrilaDex.Sign.UI.SignHomePageElement())).Error)
                            {
                                return rv;
                            }

                            if (rv.Add(HomePageService.RegisterElement((IHomePageElement)new PrilaDex.Sign.UI.StampHomePageElement())).Error)
                            {
                                return rv;
                            }

                            if (rv.Check(HomePageService.RegisterElement((IHomePageElement)new AgreementHomePageElement())).Error)
                            {
                                return rv;
                            }
                        }

                        _initialized.State = true;
                    }
                    finally 
                    { 
                        // Cleared on every way out, including the early error returns and
                        // exceptions, so a failed run does not make later calls return early.
                        _initializing = false; 
                    }
                }
            }
            catch (Exception e)
            {
                rv.Add(e);
            }

            return rv;
        }
        /// <summary>
        /// Full start-up with navigation: core initialization with home-page elements, then
        /// UIManager initialization, then registration of the home, documents, contractors,
        /// optional white-list, settings and automation groups, then the automation status item and
        /// the status bar space. The first error stops the sequence and is returned.
        /// </summary>
        public static Symfonia.Common.Defs.IResult InitializeNavigation()
        {
            Symfonia.Common.Defs.CResult rv = new Symfonia.Common.Defs.CResult("ApplicationUIManager.InitializeNavigation");
            try
            {
                if (rv.Add(Initialize()).Error)
                {
                    return rv;
                }

                if (rv.Add(UIManager.Initialize()).Error)
                {
                    return rv;
                }

                // Reading _HomePageNavigation creates the group on first use; the settings and
                // automation getters used below work the same way.
                if (rv.Add(UIManager.RegisterNavigationGroup(_HomePageNavigation)).Error)
                {
                    return rv;
                }

                if (rv.Add(UIManager.RegisterNavigationGroup(DocumentsUIManager.DocumentsNavigation)).Error)
                {
                    return rv;
                }

                if (rv.Add(UIManager.RegisterNavigationGroup(SubjectsUIManager.ContractorsNavigation)).Error)
                {
                    return rv;
                }

                // The white-list archives group is registered only when a service locator is set
                // and the business line reports one specific name. Otherwise it is skipped without
                // an error.
                if (Symfonia.Common.Defs.FServiceLocator.IsSet)
                {
                    PrilaDex.App.Interfaces.IBusinessLine bl = Symfonia.Common.Defs.FServiceLocator.GetInstance<PrilaDex.App.Interfaces.IBusinessLine>();
                    if (bl.Line == "Symfonia ERP")
                        if (rv.Add(UIManager.RegisterNavigationGroup(SubjectsUIManager.WhiteListArchivesNavigation)).Error)
                            return rv;
                }

                if (rv.Add(UIManager.RegisterNavigationGroup(_SettingsNavigation)).Error)
                {
                    return rv;
                }

                if (rv.Add(UIManager.RegisterNavigationGroup(_AutomationNavigation)).Error)
                {
                    return rv;
                }

                if (rv.Add(AutomationStatusItemController.Initialize()).Error)
                {
                    return rv;
                }

                if (rv.Add(StatusBarChangeManager.RegisterStatusBarSpace()).Error)
                {
                    return rv;
                }
            }
            catch (Exception e)
            {
                rv.Add(e);
            }

            return rv;
        }
        /// <summary>
        /// Runs Initialize without home-page elements and registers no navigation groups. If
        /// Initialize has already completed with home-page elements, this call changes nothing.
        /// </summary>
        public static Symfonia.Common.Defs.IResult InitializeWithoutNavigation()
        {
            Symfonia.Common.Defs.CResult rv = new Symfonia.Common.Defs.CResult("ApplicationUIManager.InitializeWithoutNavigation");
            try
            {
                rv.Add(Initialize(false));
            }
            catch (Exception e)
            {
                rv.Add(e);
            }

            return rv;
        }
        /// <summary>
        /// Shows a dialog listing plugins to upgrade or install and returns the selected ones. If
        /// SetData rejects the input or the dialog does not end with OK, the returned list is
        /// empty, not null.
        /// </summary>
        public static ICollection<InstalledPlugin> PerformObsoleteDocumentsSystemPluginAsk(ICollection<InstalledPlugin> toUpgradeOrInstall)
        {
            List<InstalledPlugin> retVal = new List<InstalledPlugin>();
            using (DocumentsSystemPluginListForUpdateForm form = new DocumentsSystemPluginListForUpdateForm())
            {
                if (form.SetData(toUpgradeOrInstall))
                {
                    if (form.ShowDialog() == DialogResult.OK)
                    {
                        retVal.AddRange(form.GetSelected());
                    }
                }
            }
            
            return retVal;
        }

        /// <summary>
        /// Disables only when the current user has no person assigned and also lacks the
        /// foreign-signature access permission. A user with a person is always enabled, and Reason
        /// carries the text shown for the denial.
        /// </summary>
        private static EnableState SecurityMethod()
        {
            EnableState rv = new EnableState();

            if (PrilaDex.Tools.CommonDataService.CurrentPerson == null)
            {
                if (!PrilaDex.Tools.SecurityManager.GetCurrentUserOperationRight(PermissionData.EDF_Permission_ForeignSignAccess))
                {
                    rv.Reason =  "Bieżący użytkownik nie posiada osoby ani uprawnienia dostępu do e-Podpisów innych użytkowników";
                    rv.Enable = false;
                }
            }

            return rv;
        }
        /// <summary>
        /// Callback given to the home-page group. It adds a first-steps group and a learn-more
        /// group of help links, but only when the electronic-invoices usage check succeeds.
        /// </summary>
        private static void _RefreshHelp()
        {
            if(DocumentsSystemParametersService.CheckElectronicInvoicesUsage().Success)
            {

                List<ILinkElement> gs1 = new List<ILinkElement>();
                // Links created with a null functionality report none through Functionality; the
                // others report the basic documents-system or banking functionality.
                var lm = new HelpLinkElement("Szybki start dla nowych użytkowników", "150701", null);
                gs1.Add(lm);
                _HomePageNavigation.AddLinkGroup("Pierwsze kroki",gs1);

                List<ILinkElement> gs2 = new List<ILinkElement>();
                var l = new HelpLinkElement("Jak dodać e-Podpis", "150704", ApplicationFuncionality.DocumentsSystemBasic);
                var l2 = new HelpLinkElement("Jak wygenerować e-Pieczęć", "150705", ApplicationFuncionality.DocumentsSystemBasic);
                var l3 = new HelpLinkElement("Jak wysyłać e-Faktury", "150706", ApplicationFuncionality.DocumentsSystemBasic);
                var l4 = new HelpLinkElement("Jak podpisywać e-Faktury", "150707", ApplicationFuncionality.DocumentsSystemBasic);
                var l5 = new HelpLinkElement("Weryfikacja poprawności podpisu na dokumencie zakupu", "150708", ApplicationFuncionality.DocumentsSystemBasic);
                var l6 = new HelpLinkElement("Jak zlecić e-Przelew", "160080", ApplicationFuncionality.DocumentsBanks);
                var l7 = new HelpLinkElement("Jak zlecić e-Przelew walutowy", "160027", ApplicationFuncionality.DocumentsBanks);
                var l8 = new HelpLinkElement("Jak wysłać e-Przelew", "160081", ApplicationFuncionality.DocumentsBanks);
                var l9 = new HelpLinkElement("Jak pobrać wyciąg lub operacje bankowe", "160082", ApplicationFuncionality.DocumentsBanks);
                var la = new HelpLinkElement("Inne tematy pomocy...", "150001", null);

                gs2.Add(l);gs2.Add(l2);gs2.Add(l3);gs2.Add(l4);gs2.Add(l5);gs2.Add(l6);
                // The foreign-currency transfer link is added only for one configuration product
                // line. It sits between the transfer-order link and the send link, so the list
                // order is kept either way.
                if (Symfonia.Common.Defs.FConfig.ConfigurationProductLine == Symfonia.Common.Defs.EConfigurationProductLine.Fakturownia)
                {
                    gs2.Add(l7);
                }
                gs2.Add(l8);gs2.Add(l9);
                gs2.Add(la);

                _HomePageNavigation.AddLinkGroup("Dowiedz się więcej",gs2);

            }
        }
        /// <summary>
        /// Callback of the settings group that adds each navigation element supplied by the
        /// application line resources. It uses _sett directly, so it must run only after the getter
        /// has assigned that field.
        /// </summary>
        private static void SettingsReadChangeableData()
        {
            foreach(var iNavEl in ApplicationLineResourcesManager.GetNavigationElements())
            {
                _sett.AddChangeableElement(iNavEl);
            }
        }
        private static ChangeableListedDetailedNavigation _sett = null;
        private static ChangeableListedDetailedNavigation _auto = null;
        /// <summary>
        /// Callback of the automation group that adds one element per automation task type, each
        /// with its own detailed control and functionality. It reads _auto, so it relies on that
        /// field already being assigned, and it passes a failed task-type query to Verify instead
        /// of returning it.
        /// </summary>
        private static void SettingsChangeableAutomationNavigation()
        {
            List<PrilaDex.Automation.IType> ls = new List<PrilaDex.Automation.IType>();
            Symfonia.Common.Defs.SCTUtility.Verify(AutomationService.GetTaskTypes(ref ls));
            foreach (var m in ls)
            {
                _auto.AddChangeableElement(new CustomDetailedNavigationElement(PrilaDex.Automation.TaskTypeElementType._identifier, new Automation.TaskTypeElementType(m), new Automation.UI.Controls.AutomationDetailed().Initialize(m), m.Functionality));
            }
        }
        private static ConstantDataLinkNavigationGroup _home = null;
        /// <summary>
        /// The group is created once, and its help link id is chosen at that first read. The id is
        /// the electronic-invoice one when the application has started and the usage check
        /// succeeds, and the default one otherwise; later reads keep whichever id was chosen.
        /// </summary>
        private static ConstantDataLinkNavigationGroup _HomePageNavigation
        {
            get
            {
                string linkId = "150151";

                if(FApplication.State == ApplicationState.Started &&  DocumentsSystemParametersService.CheckElectronicInvoicesUsage().Success)
                    linkId = "150150";

                if (_home == null)
                    _home = new ConstantDataLinkNavigationGroup(NAVID_HOMEPAGE, EdsTextResource.Homepage, linkId,
                        global::PrilaDex.UI.Resources.CoreImageResource.Home_24, global::PrilaDex.UI.Resources.CoreImageResource.Home_16,
                        new PrilaDex.UI.Controls.BorderedControl(new PrilaDex.UI.Controls.HomePageControl()), _RefreshHelp);
                return _home;
            }
        }
        /// <summary>
        /// Created on first read, with a firm-settings element added directly whose LoadData is
        /// passed along. Further elements come from the SettingsReadChangeableData callback.
        /// </summary>
        private static ChangeableListedDetailedNavigation _SettingsNavigation
        {
            get
            {
                if (_sett == null)
                {
                    _sett = new ChangeableListedDetailedNavigation(NAVID_SETTINGS, EdsTextResource.Settings,
                        "150001",
                            global::PrilaDex.UI.Resources.CoreImageResource.Settings_24, global::PrilaDex.UI.Resources.CoreImageResource.Settings_16,
                            SettingsReadChangeableData);
                    FirmSettingsControl con = new FirmSettingsControl();
                    _sett.AddElement(new CustomDetailedNavigationElement(Guid.Empty, new FirmSettingsListedDetailedElementType(), con, null, con.LoadData));
                }

                return _sett;
            }
        }
        /// <summary>
        /// Created on first read with a general element for a null task type. Perform is then
        /// called on the new group straight away, after _auto has been assigned.
        /// </summary>
        private static ChangeableListedDetailedNavigation _AutomationNavigation
        {
            get
            {
                if (_auto == null)
                {
                    List<PrilaDex.Automation.IType> ls = new List<PrilaDex.Automation.IType>();
                    Symfonia.Common.Defs.SCTUtility.Verify(AutomationService.GetTaskTypes(ref ls));

                    _auto = new ChangeableListedDetailedNavigation(NAVID_AUTOMATION, EdsTextResource.Automation,
                        "150138",
                            global::PrilaDex.UI.Resources.CoreImageResource.Automation_24, global::PrilaDex.UI.Resources.CoreImageResource.Automation_16,
                            SettingsChangeableAutomationNavigation);
                    _auto.AddElement(new CustomDetailedNavigationElement(Guid.Empty, new Automation.TaskTypeElementType(null), new Automation.UI.Controls.AutomationDetailed().Initialize(null), null));
                    _auto.Perform();
                }

                return _auto;
            }
        }
    }

    /// <summary>
    /// Link element that opens a help topic. Its keyword is set on the help provider and is also
    /// used as the topic id.
    /// </summary>
    internal class HelpLinkElement : ILinkElement
    {
        private string _name;
        private string _id;
        private ApplicationFuncionality? _functionality;
        /// <summary>
        /// Each link owns its help provider, and PerformSelection reconfigures it on every
        /// selection.
        /// </summary>
        private Symfonia.Common.UI.Controls.SdcHelpProvider m_HelpProvider = new Symfonia.Common.UI.Controls.SdcHelpProvider();

        public HelpLinkElement(string displayName, string helpKeyword, ApplicationFuncionality? functionality)
        {
            _name = displayName;
            _id = helpKeyword;
            _functionality = functionality;
        }

        public string Name
        {
            get { return _name; }
        }

        public ApplicationFuncionality? Functionality
        {
            get { return _functionality; }
        }

        public HelpProvider HelpProvider
        {
            get { return m_HelpProvider; }
        }

        /// <summary>
        /// Configures the provider for parentControl in this order: keyword, module code (only when
        /// the resource text is not empty), module version and help file. It then opens the topic
        /// for _id from the control's form.
        /// </summary>
        public void PerformSelection(Control parentControl)
        {
            m_HelpProvider.SetHelpKeyword(parentControl, _id);

            string moduleCode = ApplicationLineResourcesManager.GetTextResource(default(ApplicationFuncionality), ApplicationLineResourcesManager.APP_HelpModuleCode);
            if (moduleCode != "" && m_HelpProvider != null)
                m_HelpProvider.ModuleCode = moduleCode;

            // Dots become underscores, so a readable version of "2.5.1" becomes "2_5_1".
            m_HelpProvider.ModuleVersion = Symfonia.Common.Defs.SCTUtility.GetReadableVersion(FApplication.Info.ApplicationVersion).Replace('.', '_');

            string helpFile = ApplicationLineResourcesManager.GetTextResource(default(ApplicationFuncionality), ApplicationLineResourcesManager.APP_HelpFileName);

            // The help file name from resources is used as a value name under the HTML Help
            // registry key. If that value exists, its text replaces the name; otherwise the name
            // is used unchanged.
            RegistryKey key = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\HTML Help");
            if (key != null)
            {
                object value = key.GetValue(helpFile);
                if (value != null)
                    helpFile = value.ToString();
            }

            m_HelpProvider.HelpNamespace = helpFile;
            m_HelpProvider.GetHelpKeyword(parentControl);

            Help.ShowHelp(parentControl.FindForm(), m_HelpProvider.HelpNamespace, HelpNavigator.TopicId, _id);
        }
    }
}

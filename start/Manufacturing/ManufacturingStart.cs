// The start of the manufacturing program (parts 008, 019, 020, 021): the company database from the
// settings, the user's log-on, the session the module reads (Globals.BISession, UIGlobals.UISession,
// Modules.Forte.Manufacturing.Session) and the main window with Main's navigation menu.
using System;
using System.Collections.Specialized;
using System.Data.SqlClient;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml.Linq;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using DevExpress.XtraBars.Docking2010;
using DevExpress.XtraBars.Docking2010.Views.Tabbed;
using DevExpress.XtraEditors;
using DevExpress.XtraNavBar;
using PrilaDex.Common.SQL.DAL;
using PrilaDex.Manufacturing.Common;
using PrilaDex.Manufacturing.Core;
using PrilaDex.Manufacturing.Core.Application;
using PrilaDex.Manufacturing.Core.Business;
using PrilaDex.Manufacturing.Core.DependencyContainer;
using PrilaDex.Manufacturing.UI;
using PrilaDex.Manufacturing.UI.Application;
using Symfonia.Common.DAL;
using Symfonia.Common.Defs;
using Symfonia.Common.Users;
using ForteSession = PrilaDex.Modules.Forte.Manufacturing.Session;

namespace PrilaDex.Manufacturing.Start
{
    public static class ManufacturingStart
    {
        private static readonly string[] StringKeys = { "SQLServer", "Database", "SAUser", "SAPwd", "UserName", "Password" };
        private static readonly string[] BoolKeys = { "SAIntegrated", "Integrated" };

        /// <summary>
        /// Points the program at the company database of the settings: the core's data access, the
        /// connection strings the module reads, and the XPO data layer (holding the system rows the
        /// database is set up with, SystemData.xml).
        /// </summary>
        public static IResult Connect(NameValueCollection settings)
        {
            var parameters = new DALPluginParameterHolderList();
            foreach (string key in StringKeys) parameters.HoldOnStringValue(key, settings[key]);
            foreach (string key in BoolKeys) parameters.HoldOnBoolValue(key, string.Equals(settings[key], "true", StringComparison.OrdinalIgnoreCase));
            IResult result = DALFInitialization.InitializeMainDALPlugins(parameters);
            if (result.Error) return result;
            ConnectionStringSupplier.ConnectionString = DALFInitialization.ConnectionString;
            ConnectionStringSupplier.SAConnectionString = DALFInitialization.SAConnectionString;
            XpoDefault.DataLayer = XpoDefault.GetDataLayer("XpoProvider=MSSqlServer;" + DALFInitialization.SAConnectionString, AutoCreateOption.SchemaAlreadyExists);
            LoadSystemData(new UnitOfWork(XpoDefault.DataLayer));
            ForteSession.CompanyName = settings["Database"];
            ForteSession.CompanyLoggedIn = true;
            return result;
        }

        /// <summary>
        /// Logs the user on (FLoginService: the user must exist, be enabled and give its password) and
        /// opens the session for him; the session is null when the log-on is refused.
        /// </summary>
        public static IResult LogOn(string login, string password, bool forte, out UISessionData session)
        {
            session = null;
            var result = new CResult("ManufacturingStart.LogOn");
            if (result.Check(FLoginService.LogOn(login, new CUserPassword(password), false)).Error) return result;
            if (result.Check(FLoginService.GetCurrentUserNameAndId(out IIdentifier userId, out string userName)).Error) return result;
            if (result.Check(FRoles.HasAdminRole(userId, out bool isAdmin)).Error) return result;
            session = OpenSession(userId, userName, isAdmin, forte);
            return result;
        }

        /// <summary>
        /// The session of a logged-on user: what he may see (his departments, their plan types and
        /// order types), the company's connections, the system unit of work and parameters, the
        /// module's service container and the trade program's link.
        /// </summary>
        public static UISessionData OpenSession(IIdentifier userId, string userName, bool isAdmin, bool forte)
        {
            var uow = new UnitOfWork(XpoDefault.DataLayer);
            var departments = new XPCollection<ProductionUserDepartment>(uow).Where(d => d.User == userId.IntId && d.Department != null)
                .Select(d => d.Department).ToList();
            var user = new CurrentUserData
            {
                UserID = userId.IntId,
                UserCode = userName,
                UserName = userName,
                IsAdmin = isAdmin,
                DepartmentIDList = departments.Select(d => d.ID).ToList(),
                PlanTypeIDList = departments.SelectMany(d => d.ProductionPlanTypes.Cast<ProductionPlanType>()).Select(t => t.ID).ToList(),
                OrderTypCodeList = departments.SelectMany(d => d.ProductionOrderTypes.Cast<ProductionOrderType>()).Select(t => t.Code).ToList(),
            };
            var session = new UISessionData
            {
                DBSAConnection = new SqlConnection(ConnectionStringSupplier.SAConnectionString),
                DBConnection = new SqlConnection(ConnectionStringSupplier.ConnectionString),
                DBSystemSession = uow,
                UserInfo = new UserInfo(user),
                Forte = forte,
            };
            Globals.BISession = session;
            UIGlobals.UISession = session;
            session.Parameters = new ApplicationParameters();
            var container = new ServiceContainer();
            container.Run();
            session.ServiceContainer = container;
            ForteSession.UserId = userId;
            ForteSession.UserLoggedIn = true;
            // The workstation's lock: this host's rows of closed programs are cleared, the user's row is
            // taken (IntegrationService.AppSysLockId), and its check starts the trade program's link (Globals.RunHMF).
            _ = Globals.KillAllUnUseProcess();
            Globals.SysUserLock(session.DBSAConnection, Module.Defs.ModuleCode, userId.IntId, GlobalIntegration.IntegrationService.AppProcess.Id);
            Task.Run(() => Globals.SysUserLockCheck(session.DBSAConnection, Module.Defs.ModuleCode, userId.IntId, null, false)).Wait();
            return session;
        }

        /// <summary>The main window: Main's navigation menu beside the documents the entries open.</summary>
        public static XtraForm CreateMainForm(UISessionData session, out Main module)
        {
            var form = new XtraForm { Text = "Produkcja - " + ForteSession.CompanyName + " - " + session.UserInfo.CurrentUserData.UserName, ClientSize = new Size(1200, 800) };
            NavBarControl navBar = new NavBarControl { Dock = DockStyle.Left, Width = 260 };
            var view = new TabbedView();
            var documents = new ContainerControl { Dock = DockStyle.Fill };
            form.Controls.Add(documents);
            form.Controls.Add(navBar);
            new DocumentManager { ContainerControl = documents, View = view }.EndInit();
            session.UIMain = form;
            // Closing the program gives the workstation's lock back.
            form.FormClosed += (s, e) => Globals.SysUserUnLock(session.DBSAConnection, GlobalIntegration.IntegrationService.AppSysLockId);
            module = new Main { DocumentView = view };
            module.InitializeMenu(ref navBar);
            navBar.EndInit();
            return form;
        }

        /// <summary>Adds the rows of SystemData.xml (menu, planning settings) that the store does not hold yet.</summary>
        private static void LoadSystemData(UnitOfWork uow)
        {
            var assembly = typeof(Globals).Assembly;
            using (var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("SystemData.xml"))
            {
                foreach (var row in XDocument.Load(stream).Root.Elements())
                {
                    Type type = assembly.GetType("PrilaDex.Manufacturing.Core.SystemObjects." + row.Name.LocalName, true);
                    if (uow.GetObjectByKey(type, Value(KeyProperty(type).PropertyType, (string)row.Attribute(KeyProperty(type).Name))) != null) continue;
                    object item = Activator.CreateInstance(type, uow);
                    foreach (var attribute in row.Attributes())
                    {
                        PropertyInfo property = type.GetProperty(attribute.Name.LocalName);
                        object value = typeof(XPBaseObject).IsAssignableFrom(property.PropertyType)
                            ? uow.GetObjectByKey(property.PropertyType, Value(KeyProperty(property.PropertyType).PropertyType, attribute.Value))
                            : Value(property.PropertyType, attribute.Value);
                        property.SetValue(item, value);
                    }
                }
            }
            uow.CommitChanges();
        }

        private static PropertyInfo KeyProperty(Type type) => type.GetProperties().First(p => p.IsDefined(typeof(KeyAttribute), true));

        private static object Value(Type type, string text)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            return type.IsEnum ? Enum.Parse(type, text) : Convert.ChangeType(text, type, System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}

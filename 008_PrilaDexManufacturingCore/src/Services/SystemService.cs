/*
 * System-level helpers built on the system session and the default data layer. They switch
 * scheduling-related menu items, reports and a solver setting on or off, count rows in the
 * data-lock table and other tables, and resolve the current user's control right for an object
 * field. GetRight keeps the rights collection in the static SystemRights field, which is loaded
 * once and re-filtered on each call.
 */
using System;
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using PrilaDex.Manufacturing.Core.Enums;
using PrilaDex.Manufacturing.Core.SystemObjects;
using PrilaDex.Manufacturing.Module;
using Symfonia.Common.Users;

namespace PrilaDex.Manufacturing.Core.Services
{
    public static class SystemService
    {
        /// <summary>
        /// Created on first use by GetRight, which overwrites its Filter on every call.
        /// </summary>
        public static XPCollection<ProductionSysSystemRights> SystemRights;

        /// <summary>
        /// Shows or hides fixed menu entries, reports and the extended solver parameters setting by
        /// key, and commits all changes in one UnitOfWork. Keys that are not found are skipped.
        /// </summary>
        public static void EnableScheduleSystemElements(bool enabled)
        {
            UnitOfWork u = new UnitOfWork(XpoDefault.DataLayer);

            // When enabling, this SQL clears DueDate on all production orders. It runs immediately
            // through ExecuteScalar, apart from the commit at the end.
            if (enabled) u.ExecuteScalar("update MF.ProductionOrder set DueDate = null");

            ProductionSysMenu menuitem;

            // Both branches leave menu items 42, 43 and 48 visible exactly when enabled is true;
            // item 16 and the reports follow the same flag.
            if (enabled)
            {
                menuitem = (ProductionSysMenu)u.GetObjectByKey(typeof(ProductionSysMenu), 42);
                if (menuitem != null) menuitem.IsVisible = true;
                menuitem = (ProductionSysMenu)u.GetObjectByKey(typeof(ProductionSysMenu), 43);
                if (menuitem != null) menuitem.IsVisible = true;
                menuitem = (ProductionSysMenu)u.GetObjectByKey(typeof(ProductionSysMenu), 48);
                if (menuitem != null) menuitem.IsVisible = true;
            }
            else
            {
                menuitem = (ProductionSysMenu)u.GetObjectByKey(typeof(ProductionSysMenu), 42);
                if (menuitem != null) menuitem.IsVisible = enabled;
                menuitem = (ProductionSysMenu)u.GetObjectByKey(typeof(ProductionSysMenu), 43);
                if (menuitem != null) menuitem.IsVisible = enabled;
                menuitem = (ProductionSysMenu)u.GetObjectByKey(typeof(ProductionSysMenu), 48);
                if (menuitem != null) menuitem.IsVisible = enabled;
            }
            menuitem = (ProductionSysMenu)u.GetObjectByKey(typeof(ProductionSysMenu), 16);
            if (menuitem != null) menuitem.IsVisible = enabled;


            ProductionSysReport report = (ProductionSysReport)u.GetObjectByKey(typeof(ProductionSysReport), 34);
            if (report != null) report.Visible = enabled;
            report = (ProductionSysReport)u.GetObjectByKey(typeof(ProductionSysReport), 35);
            if (report != null) report.Visible = enabled;
            report = (ProductionSysReport)u.GetObjectByKey(typeof(ProductionSysReport), 36);
            if (report != null) report.Visible = enabled;
            report = (ProductionSysReport)u.GetObjectByKey(typeof(ProductionSysReport), 37);
            if (report != null) report.Visible = enabled;
            report = (ProductionSysReport)u.GetObjectByKey(typeof(ProductionSysReport), 38);
            if (report != null) report.Visible = enabled;
            report = (ProductionSysReport)u.GetObjectByKey(typeof(ProductionSysReport), 39);
            if (report != null) report.Visible = enabled;


            ProductionSysSettings setting = (ProductionSysSettings)u.GetObjectByKey(typeof(ProductionSysSettings), Module.Defs.ParametersSolverParametersExtended);
            if (setting != null) setting.Visible = enabled;

            u.CommitChanges();
        }

        /// <summary>
        /// True when the schema's ProductionSysDataLock table holds at least one row for
        /// objectname. A null name is compared as an empty string.
        /// </summary>
        public static bool CheckObjectLockExists(string schema, string objectname)
        {
            return (int)Globals.BISession.DBSystemSession.ExecuteScalar(String.Format("select isnull((select count(1) from {0}.ProductionSysDataLock where ObjectName = @p0), 0)", schema),
                new QueryParameterCollection(new OperandValue(objectname ?? string.Empty))) > 0;
        }

        /// <summary>
        /// Same count, but lock rows whose KeyValue equals withoutkeyvalue are ignored, so it
        /// reports locks held on other keys of the object.
        /// </summary>
        public static bool CheckObjectLockExists(string schema, string objectname, string withoutkeyvalue)
        {
            return (int)Globals.BISession.DBSystemSession.ExecuteScalar(String.Format("select isnull((select count(1) from {0}.ProductionSysDataLock where ObjectName = @p0 and KeyValue <> @p1), 0)", schema),
                new QueryParameterCollection(new OperandValue(objectname ?? string.Empty), new OperandValue(withoutkeyvalue ?? string.Empty))) > 0;
        }

        /// <summary>
        /// True when a row with the given id exists in schema.tablename; both names are formatted
        /// directly into the SQL text.
        /// </summary>
        public static bool CheckObjectExists(string schema, string tablename, int keyvalue)
        {
            return (int)Globals.BISession.DBSystemSession.ExecuteScalar(String.Format("select isnull(count(id),0) from {0}.{1} where id = {2}", schema, tablename, keyvalue)) > 0;
        }

        /// <summary>
        /// Returns the stored RightType of the first rights row matching objectName and fieldName,
        /// provided the module-prefixed right resolves to an operation the current user may
        /// execute. Otherwise it returns ControlRightNone. Null names match empty strings.
        /// </summary>
        public static ControlRights GetRight(RightObjectType objectType, string objectName, string fieldName)
        {
            if (SystemRights == null) SystemRights = new XPCollection<ProductionSysSystemRights>(Globals.BISession.DBSystemSession);
            SystemRights.Filter = CriteriaOperator.Parse("ObjectName=? and FieldName = ?", objectName ?? string.Empty, fieldName ?? string.Empty);
            if (SystemRights.Count > 0)
            {
                bool canExecute = false;
                IOperation operation;
                // The operation code is ModuleCode followed by the row's RightID.
                FEKOperations.GetOperation(Module.Defs.ModuleCode + SystemRights[0].RightID, out operation);
                if (operation != null && FOPermissions.VerifyAccess(PrilaDex.Modules.Forte.Manufacturing.Session.UserId, out canExecute, operation.Id).Success)
                {
                    // A successful access check that denies execution also falls through to
                    // ControlRightNone.
                    if (canExecute) return (ControlRights)SystemRights[0].RightType;
                }
            }

            return ControlRights.ControlRightNone;
        }

    }
}

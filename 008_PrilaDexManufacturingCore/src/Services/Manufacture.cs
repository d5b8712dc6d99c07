/*
 * Static lookup and date helpers for production planning. Plan types, order types, time units and
 * departments always come from the shared system session. Attachment groups, workers, machines,
 * machine centers and tools use the caller's session, and all collections evaluate filters
 * BeforeTransaction against stored data. The additional-attribute lookups run SQL text kept in
 * system parameters. The week and month helpers feed GetDefaultDueDateOrders and
 * GetDefaultDueDateOther, which turn a plan type's due-date setting into a date or null.
 */
using DevExpress.Data.Filtering;
using DevExpress.Xpo;

using PrilaDex.Manufacturing.Core.Business;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Manufacturing.Core.SystemObjects;
using PrilaDex.Manufacturing.Module;
using System.Globalization;
using System;
using PrilaDex.Manufacturing.Core.Enums;

namespace PrilaDex.Manufacturing.Core.Services
{
    static public class Manufacture
    {

        static public XPBaseCollection GetProductionPlanTypes(CriteriaOperator filter)
        {
            var xpc = new DevExpress.Xpo.XPCollection<ProductionPlanType>(
                DevExpress.Xpo.PersistentCriteriaEvaluationBehavior.BeforeTransaction,
                Globals.BISession.DBSystemSession, filter);
            return xpc;
        }

        static public XPBaseCollection GetProductionOrderTypes(CriteriaOperator filter)
        {
            var xpc = new DevExpress.Xpo.XPCollection<ProductionOrderType>(
                DevExpress.Xpo.PersistentCriteriaEvaluationBehavior.BeforeTransaction,
                Globals.BISession.DBSystemSession, filter);
            return xpc;

        }

          static public ICollection<AdditionalLookupData> GetAdditionalAttributes_0(Session session, string param)
        {
            // The parameter's value is itself the SQL text, and it is read up to three times. A
            // missing or empty value returns null rather than an empty collection, so callers must
            // check for null.
            if(Globals.GetSystemParameters(param) != null && !string.IsNullOrEmpty(Globals.GetSystemParameters(param).ToString()))
            {
                return session.GetObjectsFromQuery<AdditionalLookupData>(Globals.GetSystemParameters(param).ToString());

            }
            
                return null;
            
            
        }

        static public System.Collections.Generic.ICollection<AdditionalLookupData> GetAdditionalAttributes_1(Session session)
        {
           // Passes the NAMEADDCMB1QUERY setting key; GetAdditionalAttributes_2 differs only in
           // the key it passes.
           return   GetAdditionalAttributes_0(session, Module.Defs.SETTINGS_MANUFACTURE_NAMEADDCMB1QUERY);
        }

        static public System.Collections.Generic.ICollection<AdditionalLookupData> GetAdditionalAttributes_2(Session session)
        {
            return GetAdditionalAttributes_0(session, Module.Defs.SETTINGS_MANUFACTURE_NAMEADDCMB2QUERY);
        }

       
        static public XPBaseCollection GetGroups(Session session, CriteriaOperator filter)
        {
            var xpc = new DevExpress.Xpo.XPCollection<ProductionAttachmentsGroup>(
                DevExpress.Xpo.PersistentCriteriaEvaluationBehavior.BeforeTransaction, session, filter);
            return xpc;
        }


        static public XPBaseCollection GetWorkers(Session session, CriteriaOperator filter = null)
        {
            var xpc = new DevExpress.Xpo.XPCollection<ProductionWorker>(
                DevExpress.Xpo.PersistentCriteriaEvaluationBehavior.BeforeTransaction, session, filter);
            // Only ID, Code and Name are exposed as displayable columns when the collection is
            // bound.
            xpc.DisplayableProperties = "ID;Code;Name";
            return xpc;
        }

        static public System.Collections.IList GetTimeUoMs()
        {
            var xpc = new DevExpress.Xpo.XPCollection<ProductionTimeUoM>(
                DevExpress.Xpo.PersistentCriteriaEvaluationBehavior.BeforeTransaction,
                Globals.BISession.DBSystemSession, (CriteriaOperator)null);
            return xpc;
        }

        static public IList<ProductionDepartment> GetDepartmentsList(CriteriaOperator filter)
        {
            // ToList enumerates the collection at once, so the caller gets a List filled at call
            // time instead of an XPCollection.
            return new DevExpress.Xpo.XPCollection<ProductionDepartment>(DevExpress.Xpo.PersistentCriteriaEvaluationBehavior.BeforeTransaction, Globals.BISession.DBSystemSession, filter).ToList<ProductionDepartment>();
        }

        static public XPBaseCollection GetDepartments(CriteriaOperator filter = null)
        {
            var xpc = new DevExpress.Xpo.XPCollection<ProductionDepartment>(
                DevExpress.Xpo.PersistentCriteriaEvaluationBehavior.BeforeTransaction,
                Globals.BISession.DBSystemSession, filter);
            return xpc;
        }

        static public XPBaseCollection GetMachines(Session session, CriteriaOperator filter = null)
        {
            var xpc = new DevExpress.Xpo.XPCollection<ProductionMachine>(
                DevExpress.Xpo.PersistentCriteriaEvaluationBehavior.BeforeTransaction, session, filter);
            // This exposes the object itself alongside the listed columns, which include paths
            // through MachineCenter and Calendar.
            xpc.DisplayableProperties = "This;ID;Code;Name;MachineCenter.Code;MachineCenterID.Name;Calendar.Code;Calendar.Name";
            return xpc;
        }

        static public XPBaseCollection GetMachineCenters(Session session, CriteriaOperator filter = null)
        {
            var xpc = new DevExpress.Xpo.XPCollection<ProductionMachineCenter>(
                DevExpress.Xpo.PersistentCriteriaEvaluationBehavior.BeforeTransaction, session, filter);
            xpc.DisplayableProperties = "This; ID;Code;Name;Department.Code;Department.Name";
            return xpc;
        }

        static public XPBaseCollection GetTools(Session session, CriteriaOperator filter = null)
        {
            var xpc = new DevExpress.Xpo.XPCollection<ProductionTool>(
                DevExpress.Xpo.PersistentCriteriaEvaluationBehavior.BeforeTransaction, session, filter);
            return xpc;
        }

        static public int GetWeekOfYear(DateTime date) 
        {
           // Both the week rule and the first day of the week come from the current UI culture, so
           // one date can get different week numbers under different cultures.
           return CultureInfo.CurrentUICulture.Calendar.GetWeekOfYear(date, CultureInfo.CurrentUICulture.DateTimeFormat.CalendarWeekRule, CultureInfo.CurrentUICulture.DateTimeFormat.FirstDayOfWeek);           
        }

        static public DateTime GetFirstDayOfWeek(DateTime date)
        {
            // DayOfWeek counts Sunday as 0 and Monday as 1, so diff is 1 minus the day. Wednesday
            // (3) moves back 2 days to Monday, while Sunday moves forward 1 day to the next
            // Monday. The time of day is kept.
            DayOfWeek diff = (DayOfWeek)(DayOfWeek.Monday - date.DayOfWeek);
            date = date.AddDays((double)diff);
            return date;
        }

        static public DateTime GetLastDayOfWeek(this DateTime date)
        {
            // Extension method. Saturday is 6, so Wednesday moves forward 3 days and Saturday
            // stays put. Sunday moves forward 6 days to the following Saturday, and the time of
            // day is kept.
            DayOfWeek diff = (DayOfWeek)(DayOfWeek.Saturday - date.DayOfWeek);
            date = date.AddDays((double)diff);
            return date;
        }

        static public Int32 GetLastDayOfMonth(DateTime date)
        {
            // Returns a day count, not a date: 29 for February of a leap year, 31 for January.
            return (DateTime.DaysInMonth(date.Year, date.Month));
        }

        static public DateTime GetLastDateOFMonth(DateTime date)
        {
            // The result is at midnight, with the input's time of day dropped.
            return (new DateTime(date.Year, date.Month, GetLastDayOfMonth(date)));
        }

        static public DateTime? GetDefaultDueDateOrders(ProductionPlanType  plantype, DateTime planningstartdate)
        {
            DateTime? duedate;
            duedate = null;
              
            // NoDueDate and any value not listed leave null. EndOfWeek keeps the start's time of
            // day through AddDays, while EndOfMonth builds the date at midnight, so the two cases
            // can differ in time as well as day.
            switch (plantype.DueDateOrders)
            {               
                case (PlanningDefaultDueDate.NoDueDate):break;
                case (PlanningDefaultDueDate.EndOfWeek):  
                duedate = GetLastDayOfWeek(planningstartdate);
                break;
                case (PlanningDefaultDueDate.EndOfMonth):  
                duedate =  new DateTime(planningstartdate.Year, planningstartdate.Month, GetLastDayOfMonth(planningstartdate));
                break;
            }

            return duedate;
        }

        static public DateTime? GetDefaultDueDateOther(ProductionPlanType plantype, DateTime planningstartdate)
        {
            DateTime? duedate;
            duedate = null;


            // Same mapping as GetDefaultDueDateOrders, driven by DueDateOther instead.
            switch (plantype.DueDateOther)
            {
                case (PlanningDefaultDueDate.NoDueDate):break;
                case (PlanningDefaultDueDate.EndOfWeek):
                    duedate = GetLastDayOfWeek(planningstartdate);
                    break;
                case (PlanningDefaultDueDate.EndOfMonth):
                    duedate = new DateTime(planningstartdate.Year, planningstartdate.Month, GetLastDayOfMonth(planningstartdate));
                    break;
            }

            return duedate;
        }

        static public void UpdateReceiptReferrences()
        {
           
             // Runs the stored procedure on the system session with no parameters and returns
             // nothing to the caller.
             Globals.BISession.DBSystemSession.ExecuteSproc("MF.SP_MFReceiptOperationsWorkCenterUpdate", (OperandValue[])null);
        }
    }
}

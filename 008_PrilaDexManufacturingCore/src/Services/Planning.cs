/*
 * Planning helpers working on XPO sessions. A plan is deleted through the shared system session,
 * guarded by an edit lock and its approval status. Machine allocations of a plan detail are
 * repointed to an order operation. Schedule conflicts come back from a stored procedure as a fixed
 * five-column view.
 */
using System;
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using DevExpress.Xpo.DB.Exceptions;
using PrilaDex.Manufacturing.Core.BaseObjects;
using PrilaDex.Manufacturing.Core.Business;
using PrilaDex.Manufacturing.Core.Enums;

namespace PrilaDex.Manufacturing.Core.Services
{
    public static partial class Planning
    {
        /// <summary>
        /// Returns true only when the plan was deleted and false when it is approved or cannot be
        /// locked. It throws when the plan is missing, already locked or cannot be deleted.
        /// </summary>
        public static bool DeletePlan(int planid)
        {
            var plan = (ProductionPlan)Globals.BISession.DBSystemSession.GetObjectByKey(typeof(ProductionPlan), planid);

            if (plan == null)
            {
                throw new ValidationError("Nie można odczytać wskazanego planu! Być może został usunięty.");
            }

            if (Globals.CheckLockExists(plan.ClassInfo.TableName, plan.ID.ToString()))
            {
                throw new ValidationError("Wskazany plan jest w trybie edycji!");
            }

            // Approved plans are never deleted; they fall through to return false.
            if (plan != null && plan.Status != PlanningStatus.Aproved)
            {
                if (Globals.Lock(plan.ClassInfo.TableName, planid.ToString()))
                {
                    // The table name is read before the delete so the finally block can still
                    // release the lock.
                    var tablename = plan.ClassInfo.TableName;
                    try
                    {                        
                        Globals.BISession.DBSystemSession.Delete(plan);
                        Globals.BISession.DBSystemSession.CommitChanges();
                        return true;
                    }
                    catch (ConstraintViolationException)
                    {
                        // A constraint violation means other documents still reference the plan.
                        // Pending changes are dropped so the shared session does not keep the
                        // delete, and a readable message is thrown.
                        Globals.BISession.DBSystemSession.DropChanges();
                        throw new Exception("Nie można usunąć planu ze względu na powiązania z innymi dokumentami!");
                    }
                    catch
                    {
                        Globals.BISession.DBSystemSession.DropChanges();
                        throw;
                    }
                    finally
                    {
                        // Releases the lock taken above on every outcome after locking succeeded.
                        Globals.UnLock(tablename, planid.ToString());
                    }
                }
            }
            return false;
        }

        public static void UpdateAllocationForPlan(Session session, ProductionOrderOperation operation)
        {
            // Finds allocations with the same PlanDetail as the operation.
            var predecessor = new OperandProperty("PlanDetail") == new OperandValue(operation.PlanDetail);
            // With BeforeTransaction, the criteria are evaluated against stored data rather than
            // against uncommitted changes in the session.
            var allocations = new XPCollection<ProductionMachineAllocation>(PersistentCriteriaEvaluationBehavior.BeforeTransaction, session, predecessor);
            foreach (var alloc in allocations)
            {
                alloc.OrderLine = operation;
                // Sets each allocation's Schedule to the ProductionSchedule with key 0, or null if
                // none exists. Nothing is committed here.
                alloc.Schedule = (ProductionSchedule)session.GetObjectByKey(typeof(ProductionSchedule), 0);
            }
        }


        public static XPDataView GetConflictingAllocations(Session session, int planid, DateTime validto)
        {
            var results = session.ExecuteSproc("MF.MF_GetScheduleConflicts", new OperandValue(planid), new OperandValue(validto));

            var xpr = new XPDataView();
            // The five string columns are defined even when no rows come back, so callers always
            // get the same shape.
            xpr.AddProperty("BOMLevel", typeof(string));
            xpr.AddProperty("DocNumber", typeof(string));
            xpr.AddProperty("Sequence", typeof(string));
            xpr.AddProperty("OperationCode", typeof(string));
            xpr.AddProperty("Machine", typeof(string));

            // Rows load by position into the five properties above, so the procedure's first
            // result set must keep that column order.
            if (results.ResultSet[0].Rows.Count() > 0)
            {
                xpr.LoadData(new SelectedData(results.ResultSet[0]));
            }

            return xpr;
        }

    }
}

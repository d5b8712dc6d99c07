/*
 * Copies a production plan by id: the header fields and every demand line are copied into new
 * objects in a fresh unit of work, and one commit saves them all.
 */
using DevExpress.Xpo;
using PrilaDex.Manufacturing.Core.BaseObjects;
using PrilaDex.Manufacturing.Core.Business;
using PrilaDex.Manufacturing.Core.Enums;

namespace PrilaDex.Manufacturing.Core.Services
{
    public static partial class Planning
    {
        /// <summary>
        /// Copies a plan (the plan list's "Kopiuj"): a new working plan of the same type, dates,
        /// description and calendar, with the source plan's demand lines; its structure, schedule and
        /// orders are made again from those. Saved in its own unit of work; gives the copy's document
        /// number.
        /// </summary>
        public static string ClonePlan(int planID)
        {
            // The unit of work is disposed when the block ends, so an exception thrown before
            // CommitChanges leaves nothing saved.
            using (var session = new UnitOfWork())
            {
                // GetObjectByKey gives null for an unknown id, and the check below turns that into
                // a ValidationError before anything is created.
                var source = session.GetObjectByKey<ProductionPlan>(planID);
                if (source == null)
                    throw new ValidationError("Nie można odczytać planu źródłowego");
                // Status is set to InProgress instead of being copied, so even a finished source
                // plan gives a working copy; DocNumber is not taken from the source.
                var plan = new ProductionPlan(session)
                {
                    PlanType = source.PlanType,
                    Description = source.Description,
                    StartDate = source.StartDate,
                    EndDate = source.EndDate,
                    ValidTo = source.ValidTo,
                    GroupingEnabled = source.GroupingEnabled,
                    Status = PlanningStatus.InProgress,
                };
                // Each demand is created anew in the same session and its fields are copied one by
                // one. LP is kept, so the lines number as in the source, and references such as
                // Item, Site, Receipt, SalesOrderLine and Calendar point to the same objects as
                // the source's.
                foreach (var demand in source.ProductionPlanDemands)
                {
                    plan.ProductionPlanDemands.Add(new ProductionPlanDemand(session)
                    {
                        LP = demand.LP,
                        Item = demand.Item,
                        QTYRequired = demand.QTYRequired,
                        ItemUoM = demand.ItemUoM,
                        Comment = demand.Comment,
                        Receipt = demand.Receipt,
                        SalesOrderLine = demand.SalesOrderLine,
                        SalesOrderNumber = demand.SalesOrderNumber,
                        OrderDate = demand.OrderDate,
                        Site = demand.Site,
                        DemandType = demand.DemandType,
                        DueDate = demand.DueDate,
                        Priority = demand.Priority,
                        Calendar = demand.Calendar,
                        AdditionalAttributeValue = demand.AdditionalAttributeValue,
                        ContractorCode = demand.ContractorCode,
                        SalesOrderComments = demand.SalesOrderComments,
                    });
                }
                // CommitChanges writes the plan and its demands together, and DocNumber is read
                // only after the commit.
                plan.Save();
                session.CommitChanges();
                return plan.DocNumber;
            }
        }
    }
}

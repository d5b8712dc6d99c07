/*
 * Declares a production plan with its type, numbering, a PlanningStatus, start, end and valid-to
 * dates, and a settable schedule. Four settable bool flags, IsStructureBuilding, IsDirty,
 * IsStructureCalculated and IsScheduled, record processing state. Details, demands and materials
 * come through read-only lists. DefaultCalendar is get-only here, whereas IProductionPlanType
 * makes its DefaultCalendar settable.
 */
using System;
using System.Collections.Generic;
using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using PrilaDex.Manufacturing.Core.Enums;
using PrilaDex.Manufacturing.Core.Helpers;
using Symfonia.Common.DAL.Helpers;
using Symfonia.Common.Application.Resources;

namespace PrilaDex.Manufacturing.Core.Business
{
    public interface IProductionPlan
    {
        int ID { get; set; }

        IProductionPlanType PlanType { get; set; }

        string Prefix { get; set; }

        string Sufix { get; set; }

        int Number { get; set; }

        string DocNumber { get; set; }

        string Description { get; set; }

        PlanningStatus Status { get; set; }

        DateTime StartDate { get; set; }

        DateTime EndDate { get; set; }

        DateTime ValidTo { get; set; }

        bool GroupingEnabled { get; set; }

        DateTime CreateDate { get; set; }

        DateTime CancelledDate { get; set; }

        string CancelledBy { get; set; }

        bool IsStructureBuilding { get; set; }

        bool IsDirty { get; set; }

        bool IsStructureCalculated { get; set; }

        bool IsScheduled { get; set; }

        IProductionSchedule Schedule { get; set; }

        IList<IProductionPlanDetail> ProductionPlanDetails { get; }

        IList<IProductionPlanDemand> ProductionPlanDemands { get; }

        IProductionCalendarTypes DefaultCalendar { get; }

        IList<IProductionPlanBOMItem> PlanMaterials { get; }
    } 
}

/*
 * Declares an order type with code, description and department, Prefix and Sufix texts with a
 * SufixYear flag, and nullable int InventoryDocIN and InventoryDocOUT fields that may hold no
 * value.
 */
using System.Drawing.Design;
using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using PrilaDex.Manufacturing.Core.Helpers;
using Symfonia.Common.Application.Resources;
using Symfonia.Common.DAL.Helpers;
using Symfonia.Common.DAL;

namespace PrilaDex.Manufacturing.Core.Business
{
    public interface IProductionOrderType
    {
        string Code { get; set; }

        IProductionDepartment Department { get; set; }

        string Description { get; set; }

        int ID { get; set; }

        int? InventoryDocIN { get; set; }

        int? InventoryDocOUT { get; set; }

        string Prefix { get; set; }

        string Sufix { get; set; }

        bool SufixYear { get; set; }
    }
}

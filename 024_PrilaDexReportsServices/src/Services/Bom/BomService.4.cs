using DevExpress.Xpf.Core;
using DevExpress.Xpo;
using Lorvomex.MF.Reports.Common;
using Lorvomex.MF.Reports.Common.Language.MainManager;
using Lorvomex.MF.Reports.Data.DbContext;
using Lorvomex.MF.Reports.Entities;
using Lorvomex.MF.Reports.Interface.IDAL;
using Lorvomex.MF.Reports.Interface.IServices;
using Lorvomex.MF.Reports.Models;
using Lorvomex.MF.Reports.Models.BaseManager;
using Lorvomex.MF.Reports.Models.Consts;
using Lorvomex.MF.Reports.Models.Document;
using Lorvomex.MF.Reports.Models.Order;
using Lorvomex.MF.Reports.Models.Pagination;
using Lorvomex.MF.Reports.Models.Plan;
using Lorvomex.MF.Reports.Models.Simulation;
using Lorvomex.MF.Reports.Models.Subassembly;
using Lorvomex.MF.Reports.Models.Utils;
using Lorvomex.MF.Reports.Utilities.XPO;
using PrilaDex.Manufacturing.Integration.Model.Reservation;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Data.SqlClient;
using System.Linq;

namespace PrilaDex.Reports.Services.Services.Bom
{
    public partial class BomService : IBomService
    {
        public string RemoveBomItem(int bomItemId)
        {
            return Executor.ExecuteMethod(() =>
            {
                using (var db = new ProductionDbContext())
                {
                    try
                    {
                        var bomItem = db.ProductionOrderBoms.FirstOrDefault(x => x.Id == bomItemId);
                        if (bomItem != null)
                        {
                            db.ProductionOrderBoms.Remove(bomItem);
                            db.SaveChanges();
                            // An empty string is the success signal to callers; any non-empty text
                            // is an error to show.
                            return string.Empty;
                        }
                    }
                    catch (DbUpdateException ex)
                    {
                        // Entity Framework wraps the provider error twice (DbUpdateException, then
                        // UpdateException), so the SqlException sits two levels down; the
                        // null-conditional chain yields null instead of throwing when the nesting
                        // differs.
                        var sqlExceptionInner = ex.InnerException?.InnerException as SqlException;
                        // SQL Server error 547 is a constraint conflict, here meaning other rows
                        // still reference this line. Any other update failure falls through to the
                        // generic not-removed message.
                        if (sqlExceptionInner?.Number == 547)
                            return _languageManager.CommonManager.CannotRemovePositionDueToRelations;
                    }
                    catch (Exception ex)
                    {
                        return ex.Message;
                    }

                    // Reached when no line has this id, or after an update failure other than 547.
                    return _languageManager.CommonManager.ItemWasNotRemoved;
                }
            }, BomServiceMethod.RemoveBomItem, bomItemId);
        }
    }
}

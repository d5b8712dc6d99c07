/*
 * Deletes one production order BOM row by id and returns the outcome as a string: empty on
 * success, otherwise a localized message or exception text. The work runs in a lambda passed to
 * Executor.ExecuteMethod with the method tag and id, and each call opens and disposes its own
 * ProductionDbContext.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpo;
using Symfonia.MF.Reports.Common;
using Symfonia.MF.Reports.Common.Language.MainManager;
using Symfonia.MF.Reports.Data.DbContext;
using Symfonia.MF.Reports.Entities;
using Symfonia.MF.Reports.Interface.IDAL;
using Symfonia.MF.Reports.Interface.IServices;
using Symfonia.MF.Reports.Models;
using Symfonia.MF.Reports.Models.BaseManager;
using Symfonia.MF.Reports.Models.Consts;
using Symfonia.MF.Reports.Models.Document;
using Symfonia.MF.Reports.Models.Order;
using Symfonia.MF.Reports.Models.Pagination;
using Symfonia.MF.Reports.Models.Plan;
using Symfonia.MF.Reports.Models.Simulation;
using Symfonia.MF.Reports.Models.Subassembly;
using Symfonia.MF.Reports.Models.Utils;
using Symfonia.MF.Reports.Utilities.XPO;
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
                        // A missing id is not treated as an error; control skips to the
                        // not-removed message below.
                        var bomItem = db.ProductionOrderBoms.FirstOrDefault(x => x.Id == bomItemId);
                        if (bomItem != null)
                        {
                            db.ProductionOrderBoms.Remove(bomItem);
                            db.SaveChanges();
                            // An empty string signals success, so any non-empty result is failure
                            // text.
                            return string.Empty;
                        }
                    }
                    catch (DbUpdateException ex)
                    {
                        // The SqlException is sought two inner levels down; if absent or another
                        // number, control falls through to the not-removed message.
                        var sqlExceptionInner = ex.InnerException?.InnerException as SqlException;
                        if (sqlExceptionInner?.Number == 547)
                            return _languageManager.CommonManager.CannotRemovePositionDueToRelations;
                    }
                    catch (Exception ex)
                    {
                        // Other exceptions return their message rather than propagating.
                        return ex.Message;
                    }

                    return _languageManager.CommonManager.ItemWasNotRemoved;
                }
            }, BomServiceMethod.RemoveBomItem, bomItemId);
        }
    }
}

/*
 * Looks up contractor and external item codes, and reads and writes delivery-number counters kept
 * as rows of the INIFILEs table, each found by its File, Section and Key values. Each public
 * method passes its body to Executor together with a BomServiceMethod value and its own arguments.
 * GetLastDeliveryNumber and SetLastDeliveryNumber pick their row with the same rules, based on the
 * receipt group and two production settings, so a value read by one is the value written by the
 * other. Exceptions inside their try blocks are caught, so callers get an empty code or 0 instead
 * of an error.
 */
using static PrilaDex.Manufacturing.Common.GlobalIntegration;
using PrilaDex.Manufacturing.Integration.Model;
using Symfonia.MF.Reports.Common;
using Symfonia.MF.Reports.Common.Language.MainManager;
using Symfonia.MF.Reports.Data;
using Symfonia.MF.Reports.Data.DbContext;
using Symfonia.MF.Reports.Data.Repositories;
using Symfonia.MF.Reports.Entities;
using Symfonia.MF.Reports.Interface.IData;
using Symfonia.MF.Reports.Interface.IObsoleteRepository;
using Symfonia.MF.Reports.Interface.IServices;
using Symfonia.MF.Reports.Models;
using Symfonia.MF.Reports.Models.Employee;
using Symfonia.MF.Reports.Models.Order;
using Symfonia.MF.Reports.Models.Settings;
using Symfonia.MF.Reports.Models.Utils;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity.Migrations;
using System.Data.SqlClient;
using System.Linq;
using System.Xml;

namespace PrilaDex.Reports.Services.Services.Bom
{
    public partial class BomService : IBomService
    {
        private readonly IBomRepository _bomRepository;
        private readonly IInventoryService _inventoryService;
        private readonly IOrderRepository _orderRepository;
        private readonly IUserRepository _userRepository;
        private readonly ISettingsService _settingsService;
        private readonly ILanguageManager _languageManager;
        private readonly PrilaDex.Reports.Services.Interfaces.User.IUserPermissionService _permissionService;
        private readonly IOrderService _orderService;
        private readonly IDocumentService _documentsService;
        private readonly IUnitOfWork _unitOfWork;
        /// <summary>
        /// Shared by all methods in this class. Each call identifies itself with a BomServiceMethod
        /// value and passes its arguments alongside the delegate.
        /// </summary>
        public MethodExecutor<BomServiceMethod> Executor { get; } = new MethodExecutor<BomServiceMethod>();

        public BomService(IBomRepository bomRepository, IInventoryService inventoryService, IOrderRepository orderRepository, IUserRepository userRepository, ISettingsService settingsService, ILanguageManager languageManager, PrilaDex.Reports.Services.Interfaces.User.IUserPermissionService permissionService, IOrderService orderService, IDocumentService documentsService, IUnitOfWork unitOfWork)
        {
            _permissionService = permissionService;
            _orderService = orderService;
            _documentsService = documentsService;
            _userRepository = userRepository;
            _settingsService = settingsService;
            _languageManager = languageManager;
            _bomRepository = bomRepository;
            _orderRepository = orderRepository;
            _inventoryService = inventoryService;
            _unitOfWork = unitOfWork;
        }

        public string GetContractorCode(int orderId)
        {
            return Executor.ExecuteMethod(() =>
            {
                // Reads the contractor code from sales-order data through the connection string
                // held in DatabaseConnectionSupplier.SAConnectionString, not through
                // ProductionDbContext.
                return IntegrationService.GetContractorCodeFromSalesOrders(DatabaseConnectionSupplier.SAConnectionString, orderId);
            }, BomServiceMethod.GetContractorCode, orderId);
        }

        public string GetExternalCode(int? idtw, string ContractorCode)
        {
            return Executor.ExecuteMethod(() =>
            {
                string externalCode = "";
                try
                {
                    // Joins HM.UZ to the item in HM.TW and to its contractor in
                    // SSCommon.STContractors. It returns kodobcy for rows whose contractor
                    // Shortcut and item id match the parameters and whose typ equals 32.
                    var query = $@"SELECT HM.UZ.kodobcy 
                    FROM HM.UZ LEFT JOIN 
                    HM.TW ON HM.TW.id = HM.UZ.iduz LEFT OUTER JOIN
                    SSCommon.STContractors ON SSCommon.STContractors.Id = HM.UZ.idkh
                    WHERE SSCommon.STContractors.Shortcut = @contractorCode AND HM.TW.id = @idtw AND HM.UZ.typ = 32";

                    using (var ctx = new ProductionDbContext())
                    {
                        // A null ContractorCode is sent as an empty string and a null idtw as 0,
                        // so the query still runs. FirstOrDefault gives null when nothing matches,
                        // which replaces the initial "" value. An exception from the query leaves
                        // "" in place.
                        externalCode = ctx.Database.SqlQuery<string>(query,
                            new SqlParameter("@contractorCode", (object)ContractorCode ?? string.Empty),
                            new SqlParameter("@idtw", (object)(idtw ?? 0))).FirstOrDefault();
                    }
                }
                catch {  }

                return externalCode;


            }, BomServiceMethod.GetExternalCode, idtw, ContractorCode);
        }



        /// <summary>
        /// Stores obj as the counter in one INIFILEs row of file "firma.hm". The row is chosen by
        /// receiptGroup and the two continuous-numbering settings. Any exception is swallowed, so
        /// nothing is saved.
        /// </summary>
        public void SetLastDeliveryNumber(int obj, string key, int receiptGroup)
        {
            Executor.ExecuteMethod(() =>
            {
                try
                {
                    using (var ctx = new ProductionDbContext())
                    {

                        // The settings are read on every call. A missing setting makes ?.Value
                        // null, so its special branch is skipped.
                        var blokada = _settingsService.GetProductionSetting(Symfonia.MF.Reports.Common.Defs.ParametersContinuousNumberingOfDeliveries);

                        var blokada2 = _settingsService.GetProductionSetting(Symfonia.MF.Reports.Common.Defs.ParametersContinuousNumberingOfDeliveriesIntermediate);


                        // Group 1 is tied to the intermediate setting and group 2 to the plain
                        // one. For example, receiptGroup 1 with the intermediate setting "1" uses
                        // section szablonPZF and key Semifinishedproduct, and the key argument is
                        // ignored.
                        if (receiptGroup == 1 && blokada2?.Value == "1")
                        {
                            var ini = ctx.INIFILEs.FirstOrDefault(x => x.Section == "szablonPZF" && x.Key == "Semifinishedproduct" && x.File == "firma.hm");
                            if (ini != null)
                            {
                                ini.Info = Convert.ToString(obj);
                                // The row was loaded by this context, so the changed Info is
                                // written by the SaveChanges below.
                                ctx.INIFILEs.AddOrUpdate(ini);
                            }
                            else
                            {
                                ctx.INIFILEs.Add(new INIFILE() { File = "firma.hm", Section = "szablonPZF", Key = "Semifinishedproduct", Info = "0" });
                            }
                            ctx.SaveChanges();
                        }
                        else
                            if (receiptGroup == 2 && blokada?.Value == "1")
                        {
                            var ini = ctx.INIFILEs.FirstOrDefault(x => x.Section == "szablonPZF" && x.Key == "Product" && x.File == "firma.hm");
                            if (ini != null)
                            {
                                ini.Info = Convert.ToString(obj);
                                ctx.INIFILEs.AddOrUpdate(ini);
                            }
                            else
                            {
                                ctx.INIFILEs.Add(new INIFILE() { File = "firma.hm", Section = "szablonPZF", Key = "Product", Info = "0" });
                            }
                            ctx.SaveChanges();
                        }
                        else
                        {
                            // Fallback for every other case, including groups 1 and 2 when their
                            // setting is not "1". Here the caller's key selects a row in section
                            // szablony.
                            var ini = ctx.INIFILEs.FirstOrDefault(x => x.Section == "szablony" && x.Key == key && x.File == "firma.hm");
                            if (ini != null)
                            {
                                ini.Info = Convert.ToString(obj);
                                ctx.INIFILEs.AddOrUpdate(ini);
                            }
                            else
                            {
                                // When no row exists for this key yet, it is created already
                                // holding obj.
                                ctx.INIFILEs.Add(new INIFILE() { File = "firma.hm", Section = "szablony", Key = key, Info = Convert.ToString(obj) });
                            }
                            ctx.SaveChanges();
                        }
                    }
                }
                catch { }

            }, BomServiceMethod.SetLastDeliveryNumber, obj, key, receiptGroup);
        }


        /// <summary>
        /// Returns the stored counter from the same row that SetLastDeliveryNumber would write for
        /// these arguments. A missing row is created with "0" and saved, so the first call returns
        /// 0.
        /// </summary>
        public Int32 GetLastDeliveryNumber(string key, int receiptGroup)
        {
            return Executor.ExecuteMethod(() =>
            {
                try
                {

                    using (var ctx = new ProductionDbContext())
                    {
                        string data = null;

                        var productionSetting = _settingsService.GetProductionSetting(Symfonia.MF.Reports.Common.Defs.ParametersContinuousNumberingOfDeliveries);
                        var productionSettingIntermediate = _settingsService.GetProductionSetting(Symfonia.MF.Reports.Common.Defs.ParametersContinuousNumberingOfDeliveriesIntermediate);

                        // For example, with receiptGroup 2, the plain setting "1" and the
                        // szablonPZF/Product row holding "57", the second branch applies and the
                        // method returns 57.
                        if (receiptGroup == 1 && productionSettingIntermediate?.Value == "1")
                        {
                            data = ctx.INIFILEs.FirstOrDefault(x => x.Section == "szablonPZF" && x.Key == "Semifinishedproduct" && x.File == "firma.hm")?.Info;
                            if (data == null)
                            {
                                // Saving here means later reads, and the update in
                                // SetLastDeliveryNumber, find this row instead of adding another.
                                ctx.INIFILEs.Add(new INIFILE() { File = "firma.hm", Key = "Semifinishedproduct", Section = "szablonPZF", Info = "0" });
                                ctx.SaveChanges();
                                data = "0";
                            }
                        }
                        else
                            if (receiptGroup == 2 && productionSetting?.Value == "1")
                        {
                            data = ctx.INIFILEs.FirstOrDefault(x => x.Section == "szablonPZF" && x.Key == "Product" && x.File == "firma.hm")?.Info;
                            if (data == null)
                            {
                                ctx.INIFILEs.Add(new INIFILE() { File = "firma.hm", Key = "Product", Section = "szablonPZF", Info = "0" });
                                ctx.SaveChanges();
                                data = "0";
                            }
                        }
                        else
                        {
                            data = ctx.INIFILEs.FirstOrDefault(x => x.Section == "szablony" && x.Key == key && x.File == "firma.hm")?.Info;
                            if (data == null)
                            {
                                ctx.INIFILEs.Add(new INIFILE() { File = "firma.hm", Key = key, Section = "szablony", Info = "0" });
                                ctx.SaveChanges();
                                data = "0";
                            }

                        }

                        // Every branch above leaves data non-null, so execution always reaches the
                        // parse.
                        if (data != null)
                        {
                            // Info must hold a whole number in Int32 range. Text such as "" or
                            // "12a" makes Int32.Parse throw, and the catch turns that into a
                            // result of 0.
                            var wynik = Int32.Parse(data);
                            return wynik;
                        }
                    }
                }
                catch { }
                // Reached only when an exception was caught, from the settings lookup, the
                // database or the parse.
                return 0;

            }, BomServiceMethod.GetLastDeliveryNumber, key, receiptGroup);
        }
    }
}

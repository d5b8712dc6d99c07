/*
 * Gathers telemetry as string key/value pairs and chooses the collector from the task's TaskType.
 * There are four collectors: view visibility plus a few work parameters, names of user AmBasic
 * procedures found in report text, extra module DLLs found on disk, and the rows of an SQL
 * statement carried in the task itself. CollectTaskData is the only public entry point. The
 * collectors share no state beyond the injected services, and each builds a fresh dictionary per
 * call.
 */
using PrilaDex.Common.Interfaces.CardIndex;
using PrilaDex.Handel.Interfaces.Repositories.WorkParameters;
using PrilaDex.Handel.Interfaces.DTO.Telemetry;
using PrilaDex.Handel.Interfaces.Repositories.Reports;
using PrilaDex.Handel.Interfaces.Repositories.Telemetry;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace PrilaDex.Handel.Dal.Repositories.Telemetry
{
    public class TelemetryDataRepository : ITelemetryDataRepository
    {
        private readonly ICardIndexViewSelector _cardIndexViewSelector;
        private readonly IWorkParametersRepository _workParametersRepository;
        private readonly ITradeDbContextFactory _tradeDbContextFactory;
        private readonly IAmBasicReportsRepository _amBasicReportsRepository;
        /// <summary>
        /// These strings are compared with TelemetryTask.TaskType by an exact, case-sensitive
        /// switch; the PrismAssemblies value is also the single key of the assemblies result.
        /// </summary>
        private const string FormParametersTaskType = "FormParameters";
        private const string AmbasicProceduresTaskType = "AmbasicProcedures";
        private const string PrismAssembliesTaskType = "PrismAssemblies";
        private const string SQLTaskType = "SQL";

        public TelemetryDataRepository(ICardIndexViewSelector cardIndexViewSelector, IWorkParametersRepository workParametersRepository, ITradeDbContextFactory tradeDbContextFactory, IAmBasicReportsRepository amBasicReportsRepository)
        {
            _cardIndexViewSelector = cardIndexViewSelector;
            _workParametersRepository = workParametersRepository;
            _tradeDbContextFactory = tradeDbContextFactory;
            _amBasicReportsRepository = amBasicReportsRepository;
        }

        private static DbCommand CreateCommand(ITradeDbContext context, TelemetryTask task)
        {
            var command = context.Database.Connection.CreateCommand();
            command.CommandText = task.TaskData;

            var paramIdName = "@Id";
            if (task.TaskData.Contains(paramIdName))
            {
                var paramId = command.CreateParameter();
                paramId.ParameterName = paramIdName;
                paramId.DbType = DbType.Int32;
                paramId.Value = task.Id;
                command.Parameters.Add(paramId);
            }

            var paramExecutionDateName = "@ExecutionDate";
            if (task.TaskData.Contains(paramExecutionDateName))
            {
                var paramExecutionDate = command.CreateParameter();
                paramExecutionDate.ParameterName = paramExecutionDateName;
                paramExecutionDate.DbType = DbType.DateTime;
                if (task.ExecutionDate.HasValue)
                {
                    paramExecutionDate.Value = task.ExecutionDate;
                }
                else
                {
                    paramExecutionDate.Value = DBNull.Value;
                }
                command.Parameters.Add(paramExecutionDate);
            }

            return command;
        }

        /// <summary>
        /// Runs the task's SQL and reads its columns in pairs: each even-indexed column supplies a
        /// key and the column after it supplies the value. For a row with columns A, B, C, D the
        /// pairs are A to B and C to D; a trailing odd column is ignored. A key repeated across
        /// rows keeps the value from the last row read.
        /// </summary>
        private Dictionary<string, string> CollectSqlTaskData(TelemetryTask task)
        {
            using (var context = _tradeDbContextFactory.Create())
            using (var command = CreateCommand(context, task))
            {
                var result = new Dictionary<string, string>();
                // The context's connection is opened explicitly because ExecuteReader needs an
                // open connection, and it is closed after the reader has been disposed.
                command.Connection.Open();
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        for (var i = 0; i < reader.FieldCount; i++)
                        {
                            if (i % 2 == 1)
                            {
                                // Here i is odd, so i - 1 is the key column of the current pair; a
                                // database null reads as DBNull, whose ToString gives an empty
                                // string.
                                var key = reader[i - 1]?.ToString();
                                result[key] = reader[i]?.ToString();
                            }
                        }
                    }
                }
                command.Connection.Close();
                return result;
            }
        }

        /// <summary>
        /// Builds visibility values for the views flagged true in the table below, then adds
        /// entries for four work parameters. The work parameter keys belong to views flagged false,
        /// so those Add calls do not collide with the visibility entries already present.
        /// </summary>
        private Dictionary<string, string> CollectViewsParameters()
        {
            var views = new[]
            {
                ("CSD", "Sprzedaż", true), ("CFO", "Zamówienia obce", true),
                ("CIN", "Magazyn", true), ("CPU", "Zakup", true),  ("COO", "Zamówienia własne", true),
                ("CCO", "Kontrahenci", true), ("CPR", "Towary", true), ("CDE", "Dostawy", true),
                ("CRE", "Rezerwacje", true), ("CPY", "Płatności", true), ("CPC", "Cenniki", true),
                ("COF", "Oferty", false), ("FIN", "Dokument magazynowy", false), ("FCO", "Kontrahent", true),
                ("FPR", "Towar", true), ("FSD", "Dokument sprzedaży", false), ("FFO", "Zamówienie obce", false),
                ("FPD", "Dokument zakupu", false)
            };

            var tasksData = new Dictionary<string, string>();
            // Each flagged view's code becomes the key, and its visibility, cast to int, becomes
            // the value.
            foreach (var view in views.Where(x => x.Item3))
            {
                tasksData.Add(view.Item1, ((int)_cardIndexViewSelector.GetViewVisibility(view.Item2)).ToString());
            }

            // Parameters 1281 to 1283 are each stored only when found, under the code of the view
            // whose name is looked up in the table; their values pass through
            // GetNumericValueByWorkParameter.
            var workParameter = _workParametersRepository.GetParameterById(1281);
            if (workParameter != null)
            {
                var saleKey = views.SingleOrDefault(x => x.Item2 == "Dokument sprzedaży").Item1;
                var saleValue = GetNumericValueByWorkParameter(workParameter);
                tasksData.Add(saleKey, saleValue.ToString());
            }

            workParameter = _workParametersRepository.GetParameterById(1282);
            if (workParameter != null)
            {
                var foreignOrdersKey = views.SingleOrDefault(x => x.Item2 == "Zamówienie obce").Item1;
                var foreignOrdersValue = GetNumericValueByWorkParameter(workParameter);
                tasksData.Add(foreignOrdersKey, foreignOrdersValue.ToString());
            }

            workParameter = _workParametersRepository.GetParameterById(1283);
            if (workParameter != null)
            {
                var warehouseKey = views.SingleOrDefault(x => x.Item2 == "Dokument magazynowy").Item1;
                var warehouseValue = GetNumericValueByWorkParameter(workParameter);
                tasksData.Add(warehouseKey, warehouseValue.ToString());
            }

            workParameter = _workParametersRepository.GetParameterById(1284);
            if (workParameter != null)
            {
                var purchaseKey = views.SingleOrDefault(x => x.Item2 == "Dokument zakupu").Item1;
                // Unlike the three entries above, this value is the raw NumericValue, without the
                // mapping.
                tasksData.Add(purchaseKey, workParameter.NumericValue.ToString());
            }

            return tasksData;
        }

        /// <summary>
        /// Returns NumericValue unchanged except that 2 becomes 4; for example, 1 stays 1 and 2
        /// yields 4.
        /// </summary>
        private double GetNumericValueByWorkParameter(Handel.BusinessLayer.Entities.WorkParameter wp)
        {
            return wp.NumericValue != 2 ? wp.NumericValue : 4;
        }

        // metoda uzyskuje listę procedur użytkownika z konkretnego raportu tekstowego AmBasic
        private static IEnumerable<string> GetCustomAmBasicProc(string input)
        {
            var result = new List<string>();
            // Matches blocks of the form int sub Name(params) body endsub; with Singleline the
            // body may span lines, and the lazy .*? ends each block at the first endsub that
            // follows.
            var procPattern = @"int\s+sub\s+(?<ProcName>\w+)\s*\((?<Parameters>[^\)]*)\)\s*(?<ProcBody>.*?)endsub";

            foreach (Match match in Regex.Matches(input, procPattern, RegexOptions.IgnoreCase | RegexOptions.Singleline))
            {
                var procName = match.Groups["ProcName"].Value;
                var procBody = match.Groups["ProcBody"].Value.Trim();

                // A procedure whose body is empty after trimming is never reported.
                if (!string.IsNullOrWhiteSpace(procBody))
                {
                    var instructions = procBody
                        .Split(new[] { "\r\n", "\n" }, StringSplitOptions.None)
                        .Select(x => x.Trim());

                    // The name is added once for every non-empty, non-comment line that is not
                    // Name = 0 (ignoring case and spaces), so a body holding only that assignment
                    // is skipped, while a body with three other lines adds the name three times.
                    foreach (var instruction in instructions)
                    {
                        if (string.IsNullOrEmpty(instruction) || instruction.StartsWith("//"))
                            continue;
                        
                        var pattern = "^" + Regex.Escape(procName) + @"\s*=\s*0\s*$"; // Nazwa procedury = 0

                        if (!Regex.IsMatch(instruction, pattern, RegexOptions.IgnoreCase))
                        {
                            result.Add(procName);
                        }
                    }
                }
            }
            return result;
        }

        // metoda uzyskuje listę procedur użytkownika AmBasic (podział na moduły/ekrany)
        private Dictionary<string, string> CollectCustomAmBasicProc()
        {
            // Pairs each report name passed to GetReportData with the suffix used in the result
            // key.
            var views = new[] 
            {
                ("Procedury dokumentu sprzedaży", "SaleDocument"), ("Procedury dokumentu zakupu", "PurchaseDocument"), ("Procedury dokumentu magazynowego", "InventoryDocument"),
                ("Procedury zamówienia obcego", "ForeignOrder"), ("Procedury zamówienia własnego", "OwnOrder"), ("Procedury dokumentu płatności", "PaymentDocument"),
                ("Procedury kontrahenta", "Contractor"), ("Procedury pracownika", "Employee"), ("Procedury urzędu", "TaxOffice"), ("Procedury towaru", "Product"),
                ("Procedury rezerwacji", "Reservation"), ("Procedury receptury", "Recipe"), ("Procedury zlecenia", "ProductionOrder"), ("Procedura OnTimer", "Timer")
            };

            var results = new Dictionary<string, string>();
            foreach (var view in views)
            {
                var output = _amBasicReportsRepository.GetReportData(view.Item1);
                // A report that returns no text, or that contains no qualifying procedures, adds
                // no entry, so the result may be empty; otherwise the key is AmBasic_Procedures_
                // plus the suffix and the value is the comma-joined names.
                if (!string.IsNullOrEmpty(output))
                {
                    var procs = GetCustomAmBasicProc(output);
                    if (procs.Any())
                    {
                        results.Add("AmBasic_Procedures_" + view.Item2, string.Join(",", procs));
                    }
                }
            }

            return results;
        }

        // metoda służąca do pobrania z katalogu modułów programu wszystkich assembly spoza modułów wewnętrznych
        private static Dictionary<string, string> CollectCustomAssemblies()
        {
            // Used as a set of lower-case file names: only ContainsKey is consulted, and the int
            // values are never read.
            var internalModules = new Dictionary<string, int>
            {
                { "priladex.bankstatements.module", 1 },
                { "priladex.contactmanager.module", 1 },
                { "priladex.paymentnotificationsender", 1 },
                { "priladex.sodimport", 1 },
                { "priladex.waybills.module", 1 },
                { "lorvomex.activedesktop", 1 },
                { "lorvomex.offers.module", 1 },
                { "lorvomex.reports.module", 1 },
                { "checkorderdates", 1 },
                { "checkorderstatus", 1 },
                { "priladex.substitutes", 1 },
                { "priladex.substitutes.module", 1 },
                { "lorvomex.demandapp", 1 },
                { "lorvomex.mldemandforecasting", 1 },
                { "lorvomex.productparameters", 1 },
                { "lorvomex.supplierparameters", 1 },
			};

            var tasksData = new Dictionary<string, string>();
            // Looks in the Modules/HM folder under the application base directory; when that
            // folder is missing, the result is empty.
            var path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Modules", "HM");
            if (Directory.Exists(path))
            {
                // File names are lowered before the lookup, so matching against the list ignores
                // case, while the joined output keeps the original spelling.
                var pluginsList = string.Join(",", Directory.GetFiles(path, "*.dll")
                                                           .Select(x => Path.GetFileNameWithoutExtension(x))
                                                           .Where(x => !internalModules.ContainsKey(x.ToLower())));

                // Any on the joined string is true when it has at least one character, so the key
                // is added only if some DLL was not in the list.
                if (pluginsList.Any())
                {
                    tasksData.Add(PrismAssembliesTaskType, pluginsList);
                }
            }

            return tasksData;
        }

        public Dictionary<string, string> CollectTaskData(TelemetryTask task)
        {
            // An unrecognised TaskType yields null, while every collector returns a dictionary
            // that may be empty, so callers can tell the two cases apart.
            switch (task.TaskType)
            {
                case FormParametersTaskType: return CollectViewsParameters();
                case AmbasicProceduresTaskType: return CollectCustomAmBasicProc();
                case PrismAssembliesTaskType: return CollectCustomAssemblies();
                case SQLTaskType: return CollectSqlTaskData(task);
                default: return null;
            }                
        }
    }
}

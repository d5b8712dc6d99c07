/*
 * Runs AmBasic report procedures as triggers for documents through a COM factory that is fetched
 * on each call, and re-reads the document when a trigger signals a change. Which procedures are
 * active for each document kind comes from a profile section and is cached by document name. That
 * cache is marked stale on user log-off, or on every check while design mode is available, and is
 * rebuilt on the next lookup. The public RunReportProc overloads check the cache, save the
 * document, call the tuple overload (which calls the COM-level overload), then reload and build a
 * full data result. RunAutoReports instead checks a work parameter and an ini setting, then chains
 * a fixed sequence of named procedures, two of them conditional.
 */
using PrilaDex.Users.Interfaces.Services;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Repositories;
using PrilaDex.Handel.Interfaces.Repositories.WorkParameters;
using PrilaDex.Handel.Interfaces.HmfInterop;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.Interfaces.Repositories;
using PrilaDex.Handel.Interfaces.Metadata.Services;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System;
using PrilaDex.Common.Tools;
using PrilaDex.Forte.Handel.DAL;
using System.Linq;
using System.Linq.Expressions;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services
{
    /// <summary>
    /// All caches below belong to the instance, so every call on the same service shares them. Only
    /// the four document names seeded in the constructor can ever run report procedures.
    /// </summary>
    public class AmBasicDocumentService : IAmBasicDocumentService
    {
        class IniTableProfilesStrings
        {
            public string klucz { get; set; }
            public string napis { get; set; }
        }

        private readonly IMetadataDTOFactory metadataDTOFactory;
        private readonly ICustomizationParamsRepository customizationParamsRepository;
        private readonly IXFactoryResolver xFactoryResolver;

        private readonly IWorkParametersRepository _workParametersRepository;
        private readonly IProfileRepository _profileRepository;

        /// <summary>
        /// Holds the procedure settings for each document name, with the report name prefix
        /// removed. For report R1, the profile key "R1::OnKhChanged" is stored as "OnKhChanged".
        /// </summary>
        private Dictionary<string, Dictionary<string, string>> dictRunReportParams;
        /// <summary>
        /// True means the matching entry in dictRunReportParams is stale and must be re-read before
        /// use. Every entry starts true, so the first lookup always reads the profile.
        /// </summary>
        private Dictionary<string, bool> reloadDictRunReportParams;
        /// <summary>
        /// Maps each document name to a work parameter id used by IsAutoReportProcEnabled.
        /// Automatic reports run for that kind only when the parameter's numeric value is exactly
        /// 1.
        /// </summary>
        private Dictionary<string, int> classicRunReportParams;

        ///<summary>Opisuje czy autoraport jest włączony w pliku ini</summary>
        private bool? _isAutoReportIniEnabled = null;

        public AmBasicDocumentService(IMetadataDTOFactory metadataDTOFactory,
                                      ICustomizationParamsRepository customizationParamsRepository,
                                      IXFactoryResolver xFactoryResolver,
                                      IWorkParametersRepository workParametersRepository,
                                      IProfileRepository profileRepository,
                                      ILoginService loginService)
        {
            this.metadataDTOFactory = metadataDTOFactory;
            this.customizationParamsRepository = customizationParamsRepository;
            this.xFactoryResolver = xFactoryResolver;

            _workParametersRepository = workParametersRepository;
            _profileRepository = profileRepository;

            // These keys must match doc.XPath.Name(). The three dictionaries need the same keys,
            // because GetDictRunReportParams indexes them directly.
            this.dictRunReportParams = new Dictionary<string, Dictionary<string, string>>()
            {
                       {"SaleDocument",         new Dictionary<string, string>() },
                       {"ForeignOrderDocument", new Dictionary<string, string>() },
                       {"InventoryDocument",    new Dictionary<string, string>() },
                       {"PurchaseDocument",     new Dictionary<string, string>() }
            };
            this.reloadDictRunReportParams = new Dictionary<string, bool>()
            {
                       {"SaleDocument",         true },
                       {"ForeignOrderDocument", true },
                       {"InventoryDocument",    true },
                       {"PurchaseDocument",     true }
            };
            this.classicRunReportParams = new Dictionary<string, int>()
            {
                       {"SaleDocument",         1159 },
                       {"ForeignOrderDocument", 1216 },
                       {"InventoryDocument",    1161 },
                       {"PurchaseDocument",     1160 }
            };

            // Ties cache invalidation to log-off, so settings cached before log-off are read again
            // on the next lookup.
            loginService.UserLoggedOff += LoginService_UserLoggedOff;
        }

        private void LoginService_UserLoggedOff(object sender, EventArgs e)
        {
            ReloadDictRunReportParams();
        }

        /// <summary>
        /// Returns the cached settings for the document's name, reading them first if flagged
        /// stale, then clears the flag. It indexes without checking, so callers must first confirm
        /// the name is a known key, as IsReportProcEnabled does.
        /// </summary>
        Dictionary<string, string> GetDictRunReportParams(BaseDocument doc)
        {
            string docName = doc.XPath.Name();

            if (reloadDictRunReportParams[docName]) ReadRunReportParams(doc);
            reloadDictRunReportParams[docName] = false;
            return dictRunReportParams[docName];
        }

        /// <summary>
        /// Rebuilds one document's settings from the profile section, keeping only keys that start
        /// with the report name plus "::". Clearing first drops entries since removed from the
        /// profile. If two stripped keys are equal, the last one read wins.
        /// </summary>
        void ReadRunReportParams(BaseDocument doc)
        {
            string reportName = doc.AmBasicReportName;
            string docName = doc.XPath.Name();

            dictRunReportParams[docName].Clear();

            foreach (KeyValuePair<string, string> pair in _profileRepository.GetProfileSection("FIRMA.HM", "NA: kastomizacje AmBasic"))
            {
                if (pair.Key.StartsWith(reportName + "::"))
                {
                    string key = pair.Key.Substring((reportName + "::").Length);
                    dictRunReportParams[docName][key] = pair.Value;
                }
            }
        }

        /// <summary>
        /// Saves the document. When the save returns an XDocument, it is pushed into the metadata
        /// service and the operation args so later steps see the saved state. A failed update is
        /// returned as is and changes neither. The id parameter is not read.
        /// </summary>
        private OperationResult UpdateDoc(BaseDocument doc, ExecuteOperationArgs args, int id)
        {
            var ret = doc.Update();
            if (!ret.IsError)
            {
                var resultData = ret.ResultData as System.Xml.Linq.XDocument;
                if (resultData != null)
                {
                    doc.MetadataService.SetXmlData(resultData);
                    args.Data = resultData;
                }
            }
            return ret;
        }

        /// <summary>
        /// Re-reads the document by id after a trigger changed it. On a read error, args.Data keeps
        /// its previous value and no error is reported.
        /// </summary>
        private void ReloadDoc(BaseDocument doc, ExecuteOperationArgs args, int id)
        {
            var readResult = doc.Read(id, null);
            if (!readResult.IsError)
            {
                args.Data = doc.MetadataService.GetXmlData();
            }
        }

        /// <summary>
        /// Loads and executes the report whose kod matches reportName, then calls a procedure on it
        /// with an XParams object carrying the id. Returns the kod the procedure writes back,
        /// parsed as an int, with int.MinValue when it cannot be parsed.
        /// </summary>
        private int RunReportProc(dynamic xFactory, string reportName, string functionName, string functionNameSuffix, int id)
        {
            dynamic xParams = null;
            dynamic report = null;
            int hr = int.MinValue;

            try
            {
                //for HM-11713: move report activation before call on trigger from extensions in case report reference extension document type
                report = xFactory.NewObject("BRaport");
                // Doubling single quotes stops a quote in the report name from ending the string
                // literal in the filter expression.
                string escapedReportName = reportName?.Replace("'", "''");
                report.Load($"kod = '{escapedReportName}'");
                report.LoadReport();
                report.Execute();

                xParams = xFactory.NewObject("XParams");
                xParams.GUID = "A11DB24A-CA2D-40B4-93E7-08128C3B515F";
                xParams.id = id;

                // The suffixed name (functionName followed by the suffix) is tried first. The
                // plain name runs when there is no suffix, or when the suffixed call gave an
                // unparseable kod or returned -2.
                if (!string.IsNullOrEmpty(functionNameSuffix))
                {
                    report.RunProcedure(functionName + functionNameSuffix, xParams);
                    if (!int.TryParse(xParams.kod, out hr))
                    {
                        hr = int.MinValue;
                    }
                }
                if (hr == int.MinValue || hr == -2)
                {
                    report.RunProcedure(functionName, xParams);
                    if (!int.TryParse(xParams.kod, out hr))
                    {
                        hr = int.MinValue;
                    }
                }
            }
            finally
            {
                // These releases run even when a COM call throws, and the exception still reaches
                // the caller.
                if (xParams != null) Marshal.ReleaseComObject(xParams);
                if (report != null) Marshal.ReleaseComObject(report);
            }

            return hr;
        }

        /// <summary>
        /// Turns the raw kod into an operation result and a flag saying whether the document should
        /// be re-read. The suffix passed down is the DocumentTypeEnum name of the document's base
        /// type.
        /// </summary>
        private (OperationResult, bool) RunReportProc(dynamic xFactory, string functionName, ExecuteOperationArgs operationArgs, BaseDocument doc, int id)
        {
            var documentType = Enum.GetName(typeof(DocumentTypeEnum), doc.BaseType.Value);

            // jesli executehr == -6000 oznacza ze nie dazano triggera i mimo wszystko to nie blad
            var executeHR = RunReportProc(xFactory, doc.AmBasicReportName, functionName, documentType, id);
            if (-6000 == executeHR)
            {
                return (Result.BreakOperations(operationArgs), false);
            }

            // ale jesli executehr == int.MinValue to blad wywolania triggera
            if (int.MinValue == executeHR)
            {
                return (Result.Error(operationArgs, "Błąd triggera AmBasic wołanego z nowych formatek"), false);
            }

            // Tracing this test: 0 gives true, and -7050 gives true. -7100 gives false, as do -5
            // and any positive value. All of these still return Ok.
            bool result = -7100 != executeHR && (executeHR == 0 || executeHR < -7000);

            return (Result.Ok(operationArgs), result);
        }

        /// <summary>
        /// An error or a break request stops any further triggers, and callers return this result
        /// unchanged.
        /// </summary>
        private bool ShouldBreak(OperationResult operationResult)
        {
            return operationResult.IsError || operationResult.BreakOperationsSequence;
        }

        /// <summary>
        /// Only flags entries as stale; the re-read happens lazily in GetDictRunReportParams. The
        /// keys are copied first so the loop does not enumerate the dictionary it writes to.
        /// </summary>
        public void ReloadDictRunReportParams()
        {
            foreach (string key in this.reloadDictRunReportParams.Keys.ToList())
                this.reloadDictRunReportParams[key] = true;
        }

        /// <summary>
        /// A procedure is enabled when the profile holds any value for it other than the string
        /// "0", so an empty value also enables it. In design mode the settings are re-read on every
        /// check, so profile edits take effect at once.
        /// </summary>
        public bool IsReportProcEnabled(string functionName, BaseDocument doc)
        {
            if (!this.dictRunReportParams.ContainsKey(doc.XPath.Name()))
            {
                return false;
            }

            if (customizationParamsRepository.GetCustomizationParams()?.IsDesignModeAvailable == true)
            {
                ReloadDictRunReportParams();
            }
            return GetDictRunReportParams(doc).TryGetValue(functionName, out string strValue) && strValue.CompareTo("0") != 0;
        }

        /// <summary>
        /// Runs one trigger for the whole document. A disabled procedure or a missing factory
        /// returns Ok without touching the document. With bUpdateDoc set, the document is saved
        /// first so the report sees current data. Only a trigger that signals a change leads to a
        /// reload and a full data result built with IgnorePreviousData.
        /// </summary>
        public OperationResult RunReportProc(string functionName, ExecuteOperationArgs operationArgs, BaseDocument doc, bool bUpdateDoc)
        {

            if (!IsReportProcEnabled(functionName, doc))
            {
                return Result.Ok(operationArgs);
            }

            var xFactory = xFactoryResolver.GetXFactory();
            if (xFactory == null)
            {
                return Result.Ok(operationArgs);
            }

            if (bUpdateDoc)
            {
                var updateResult = this.UpdateDoc(doc, operationArgs, doc.Id.Value);
                if (updateResult.IsError)
                {
                    return updateResult;
                }
            }

            (OperationResult operationResult, bool triggerResult) runResult = this.RunReportProc(xFactory, functionName, operationArgs, doc, doc.Id.Value);
            if (ShouldBreak(runResult.operationResult))
            {
                return runResult.operationResult;
            }

            if (!runResult.triggerResult)
            {
                return Result.Ok(operationArgs);
            }

            ReloadDoc(doc, operationArgs, doc.Id.Value);

            return metadataDTOFactory.GetFullDataResult(doc, operationArgs, new Dictionary<string, object>() { { "IgnorePreviousData", true } });
        }

        /// <summary>
        /// Works like the overload above, but per position, and always saves the document first.
        /// The trigger runs once for each listed index with that position's id, and a repeated
        /// index runs it again. Out-of-range indexes are skipped, so an empty or invalid list ends
        /// with Ok. The first error or break stops the loop, and one changed position is enough to
        /// reload.
        /// </summary>
        public OperationResult RunReportProc(string functionName, ExecuteOperationArgs operationArgs, BaseDocument doc, int[] positions)
        {
            if (!IsReportProcEnabled(functionName, doc))
            {
                return Result.Ok(operationArgs);
            }

            var xFactory = xFactoryResolver.GetXFactory();
            if (xFactory == null)
            {
                return Result.Ok(operationArgs);
            }

            var updateResult = UpdateDoc(doc, operationArgs, doc.Id.Value);
            if (updateResult.IsError)
            {
                return updateResult;
            }

            bool isSucceed = false;
            var positionsCount = doc.DocumentPositions.Count;

            foreach (int pos in positions)
            {
                if (pos >= 0 && pos < positionsCount)
                {
                    var position = doc.DocumentPositions.Get<BasePosition>(pos);
                    (OperationResult result, bool isSucceedTrigger) runResult = RunReportProc(xFactory, functionName, operationArgs, doc, position.Id.Value);
                    if (ShouldBreak(runResult.result))
                    {
                        return runResult.result;
                    }
                    isSucceed |= runResult.isSucceedTrigger;
                }
            }

            if (!isSucceed)
            {
                return Result.Ok(operationArgs);
            }

            ReloadDoc(doc, operationArgs, doc.Id.Value);

            return metadataDTOFactory.GetFullDataResult(doc, operationArgs, new Dictionary<string, object>() { { "IgnorePreviousData", true } });
        }

        /// <summary>
        /// Automatic reports need three things: a known document name, its work parameter equal to
        /// 1, and the raportyAutoDk/Ustawienia entry in the ini file equal to "1". Only the ini
        /// result is cached; the work parameter is fetched on every call.
        /// </summary>
        public bool IsAutoReportProcEnabled(BaseDocument doc)
        {
            string docName = doc.XPath.Name();
            if (!classicRunReportParams.ContainsKey(docName))
            {
                return false;
            }

            if (!_workParametersRepository.GetParameterById(classicRunReportParams[docName]).NumericValue.Equals(1d))
            {
                return false;
            }

            // Sprawdza czy Raporty uruchamiane automatycznie są uruchomione w pliku ini
            if (_isAutoReportIniEnabled == null)
            {
                string appDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));
                // The ini file takes the executable's name, so prog.exe gives prog.ini, looked up
                // under the Config folder below the application data path.
                string iniFileName = Path.GetFileName(Path.ChangeExtension(Process.GetCurrentProcess().MainModule.FileName, ".ini"));
                var parser = new IniFileParser(Path.Combine(appDataPath, "Sage", "Config", iniFileName));
                _isAutoReportIniEnabled = parser.Read("raportyAutoDk", "Ustawienia") == "1";
            }

            return _isAutoReportIniEnabled.Value;
        }

        /// <summary>
        /// Runs the automatic triggers on the whole document in a fixed order. It returns -1 on the
        /// first error or break, 1 if any trigger signalled a change, and 0 otherwise, including
        /// when automatic reports are off or no factory exists. It neither saves nor reloads the
        /// document; the change is only reported through the return value.
        /// </summary>
        public int RunAutoReports(BaseDocument doc)
        {
            if (!IsAutoReportProcEnabled(doc))
                return 0;

            var xFactory = xFactoryResolver.GetXFactory();
            if (xFactory == null)
            {
                return 0;
            }

            int id = doc.Id.Value;
            bool bUpdateDoc = false;

            // A fresh args object is built from the document's data path. Its results are used
            // only to decide whether to stop.
            ExecuteOperationArgs operationArgs = new ExecuteOperationArgs(doc.DataXPath.ToString(), "");

            (OperationResult OperationResult, bool result) runReportProcResult;

            runReportProcResult = RunReportProc(xFactory, "OnAddNewDokument", operationArgs, doc, id);
            if (ShouldBreak(runReportProcResult.OperationResult)) return -1;
            bUpdateDoc = bUpdateDoc || runReportProcResult.result;

            runReportProcResult = RunReportProc(xFactory, "OnBeforeBuforEdit", operationArgs, doc, id);
            if (ShouldBreak(runReportProcResult.OperationResult)) return -1;
            bUpdateDoc = bUpdateDoc || runReportProcResult.result;

            // OnKhChanged runs only when a contractor id above zero is set.
            if (doc.ContractorId.Value > 0)
            {
                runReportProcResult = RunReportProc(xFactory, "OnKhChanged", operationArgs, doc, id);
                if (ShouldBreak(runReportProcResult.OperationResult)) return -1;
                bUpdateDoc = bUpdateDoc || runReportProcResult.result;
            }

            // OnOdChanged runs only for trade documents whose receiver id is above zero.
            if (doc is TradeBaseDocument tradeDoc && tradeDoc.ReceiverId.Value > 0)
            {
                runReportProcResult = RunReportProc(xFactory, "OnOdChanged", operationArgs, doc, id);
                if (ShouldBreak(runReportProcResult.OperationResult)) return -1;
                bUpdateDoc = bUpdateDoc || runReportProcResult.result;
            }

            // OnAfterBuforUpdate always runs last, after the optional contractor and receiver
            // triggers.
            runReportProcResult = RunReportProc(xFactory, "OnAfterBuforUpdate", operationArgs, doc, id);
            if (ShouldBreak(runReportProcResult.OperationResult)) return -1;
            bUpdateDoc = bUpdateDoc || runReportProcResult.result;

            return bUpdateDoc ? 1 : 0;
        }
    }
}

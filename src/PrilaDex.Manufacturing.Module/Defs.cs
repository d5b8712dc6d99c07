/*
 * Holds the module's fixed strings: its code, its licence suffix, its table schema, a per-user
 * layout folder and the names under which setting rows are read from the module's settings tables.
 * Everything is const except the layout folder, which is built once when the type is first used,
 * from the user's roaming application-data folder; that path spells "PZF" as a literal rather than
 * using ModuleCode. A const value is copied into each assembly that uses it, so a changed value
 * reaches another assembly only after that assembly is rebuilt. Each key's text is what gets
 * compared with the stored row name, so it must keep the stored spelling.
 */
using System;
using System.IO;

namespace PrilaDex.Manufacturing.Module
{
    /// <summary>
    /// Fixed values of the manufacturing module: its code (licence lookups, permission names), the
    /// database schema of its tables, and the SettingID keys of mf.ProductionSysSettings that
    /// Globals.GetSystemParameters reads (the MANUFACTURE_* names follow the keys the code itself uses,
    /// such as MANUFACTURE_DOCTOBUFOR).
    /// </summary>
    public static class Defs
    {
        /// <summary>Module code: prefix of the permission names (ModuleCode + "API_WindowControls") and the module id given to licensing.</summary>
        public const string ModuleCode = "PZF";
        /// <summary>Suffix that, after ModuleCode, names the module's registered licence.</summary>
        public const string ModulePrefix = "";
        /// <summary>Schema of the module's tables (mf.ProductionSysDataLock ...).</summary>
        public const string DBSchema = "MF";

        /// <summary>Folder of the saved grid/gantt layouts (per user).</summary>
        public static readonly string ViewLayoutsDirectoryPathPZF =
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Sage", "PZF", "Layouts");

        // Names of mf.ProductionPanelSettings rows.
        public const string RFID_Length = "RFID_Length";
        /// <summary>
        /// Like RFID_Length, the value equals the constant's own name, so renaming the identifier
        /// is harmless but changing the string makes the code look for a different panel row.
        /// </summary>
        public const string RFID_Prefix = "RFID_Prefix";

        // SettingID keys of mf.ProductionSysSettings.
        public const string ParametersBlockIncomeOfMoreThanPlannedForLotSize = "MANUFACTURE_BLOCKINCOMEOFMORETHANPLANNEDFORLOTSIZE";
        public const string ParametersCheckFinishedStartedJob = "MANUFACTURE_CHECKFINISHEDSTARTEDJOB";
        /// <summary>
        /// The key spells INCOM, as does the constant name; correcting the spelling in the string
        /// alone would make the lookup ask for a key the table may not hold.
        /// </summary>
        public const string ParametersCheckIncomDocExists = "MANUFACTURE_CHECKINCOMDOCEXISTS";
        public const string ParametersCheckIssueExistBeforeOperationStart = "MANUFACTURE_CHECKISSUEEXISTBEFOREOPERATIONSTART";
        public const string ParametersCloseOrderMailSentTo = "MANUFACTURE_CLOSEORDERMAILSENTTO";
        public const string ParametersCompareGoodQuantityWithPlannedQuantity = "MANUFACTURE_COMPAREGOODQUANTITYWITHPLANNEDQUANTITY";
        public const string ParametersCompareIncomeQuantityWithPlannedQuantity = "MANUFACTURE_COMPAREINCOMEQUANTITYWITHPLANNEDQUANTITY";
        public const string ParametersContinuousNumberingOfDeliveries = "MANUFACTURE_CONTINUOUSNUMBERINGOFDELIVERIES";
        /// <summary>
        /// A separate key from the one above, not derived from it by a suffix, so each of the two
        /// is stored and read under its own full text.
        /// </summary>
        public const string ParametersContinuousNumberingOfDeliveriesIntermediate = "MANUFACTURE_CONTINUOUSNUMBERINGOFDELIVERIESINTERMEDIATE";
        public const string ParametersCountryOfOrigin = "MANUFACTURE_COUNTRYOFORIGIN";
        public const string ParametersDefaultDestSiteID = "MANUFACTURE_DEFAULTDESTSITEID";
        public const string ParametersDefaultInventoryDocTypeIncome = "MANUFACTURE_DEFAULTINVENTORYDOCTYPEINCOME";
        public const string ParametersDefaultInventoryDocTypeIncomeTrash = "MANUFACTURE_DEFAULTINVENTORYDOCTYPEINCOMETRASH";
        public const string ParametersDefaultInventoryDocTypeIssue = "MANUFACTURE_DEFAULTINVENTORYDOCTYPEISSUE";
        public const string ParametersDefaultPriceCalculateMethod = "MANUFACTURE_DEFAULTPRICECALCULATEMETHOD";
        /// <summary>
        /// RECEIP is part of the stored key as written here; it sits next to DEFAULTRECEIPTORDER,
        /// which is spelled in full, so the two must not be aligned by guesswork.
        /// </summary>
        public const string ParametersDefaultReceipGroup = "MANUFACTURE_DEFAULTRECEIPGROUP";
        public const string ParametersDefaultReceiptOrder = "MANUFACTURE_DEFAULTRECEIPTORDER";
        public const string ParametersDefaultSourceSiteID = "MANUFACTURE_DEFAULTSOURCESITEID";
        public const string ParametersDefaultTrashDestSite = "MANUFACTURE_DEFAULTTRASHDESTSITE";
        public const string ParametersDefaultWorkPrecision = "MANUFACTURE_DEFAULTWORKPRECISION";
        public const string ParametersDefaultWorkUoM = "MANUFACTURE_DEFAULTWORKUOM";
        public const string ParametersDisableStockPriceUpdateOnOrderClose = "MANUFACTURE_DISABLESTOCKPRICEUPDATEONORDERCLOSE";
        public const string ParametersDisableValueCorrections = "MANUFACTURE_DISABLEVALUECORRECTIONS";
        public const string ParametersFillOperationsFromJobs = "MANUFACTURE_FILLOPERATIONSFROMJOBS";
        public const string ParametersFillOperationsFromLabour = "MANUFACTURE_FILLOPERATIONSFROMLABOUR";
        public const string ParametersGetDocTypeFromOrder = "MANUFACTURE_GETDOCTYPEFROMORDER";
        public const string ParametersInventoryTransferDocType = "MANUFACTURE_INVENTORYTRANSFERDOCTYPE";
        public const string ParametersJobsUseDetailedWorkerTime = "MANUFACTURE_JOBSUSEDETAILEDWORKERTIME";
        public const string ParametersNoOrderCreationIfLotSizeIsIndivisible = "MANUFACTURE_NOORDERCREATIONIFLOTSIZEISINDIVISIBLE";
        public const string ParametersSMTPHost = "MANUFACTURE_SMTPHOST";
        public const string ParametersSMTPPassword = "MANUFACTURE_SMTPPASSWORD";
        public const string ParametersSMTPPort = "MANUFACTURE_SMTPPORT";
        public const string ParametersSMTPUser = "MANUFACTURE_SMTPUSER";
        public const string ParametersSendMailAfterOrderClose = "MANUFACTURE_SENDMAILAFTERORDERCLOSE";
        public const string ParametersShowDatesOnOrderRoutingLine = "MANUFACTURE_SHOWDATESONORDERROUTINGLINE";
        /// <summary>
        /// Holds the same text as MANUFACTURE_SOLVER_PARAMETERS_EXTENDED further down, so code
        /// using either name reads one and the same setting; changing only one of them would split
        /// them apart.
        /// </summary>
        public const string ParametersSolverParametersExtended = "MANUFACTURE_SOLVER_PARAMETERS_EXTENDED";
        public const string ParametersTemporarySiteForTransfer = "MANUFACTURE_TEMPORARYSITEFORTRANSFER";
        public const string ParametersUseToolsDictionary = "MANUFACTURE_USETOOLSDICTIONARY";
        /// <summary>
        /// The last three names drop the Parameters prefix, but their keys still start with
        /// MANUFACTURE_ like the ones above.
        /// </summary>
        public const string ReceiptDefaultMaterialFlushMethod = "MANUFACTURE_RECEIPTDEFAULTMATERIALFLUSHMETHOD";
        /// <summary>
        /// The identifier ends in Settings while the key does not; the stored SettingID is
        /// MANUFACTURE_RECEIPTMOVEOPERATIONS.
        /// </summary>
        public const string ReceiptMoveOperationsSettings = "MANUFACTURE_RECEIPTMOVEOPERATIONS";
        public const string FillPlannedQtyForFullyReplacedReplacements = "MANUFACTURE_FILLPLANNEDQTYFORFULLYREPLACEDREPLACEMENTS";

        /// <summary>
        /// In this group every identifier is exactly its key, so the name in code can be read as
        /// the stored SettingID.
        /// </summary>
        public const string MANUFACTURE_CONN_LENGTH_IN_GROUP_MULTIPLIER = "MANUFACTURE_CONN_LENGTH_IN_GROUP_MULTIPLIER";
        public const string MANUFACTURE_CONN_LENGTH_TO_OTHER_GROUP_MULTIPLIER = "MANUFACTURE_CONN_LENGTH_TO_OTHER_GROUP_MULTIPLIER";
        public const string MANUFACTURE_DURATION_DAYS_MULTIPLIER = "MANUFACTURE_DURATION_DAYS_MULTIPLIER";
        public const string MANUFACTURE_DXGANTT = "MANUFACTURE_DXGANTT";
        public const string MANUFACTURE_GANTTEXPORT = "MANUFACTURE_GANTTEXPORT";
        public const string MANUFACTURE_GANTTIMPORT = "MANUFACTURE_GANTTIMPORT";
        public const string MANUFACTURE_OPERATIONS_PRIORITY_MULTIPLIER = "MANUFACTURE_OPERATIONS_PRIORITY_MULTIPLIER";
        public const string MANUFACTURE_RESOURCE_ALLOCATION_MULTIPLIER = "MANUFACTURE_RESOURCE_ALLOCATION_MULTIPLIER";
        public const string MANUFACTURE_RESOURCE_OVERLAPS_MULTIPLIER = "MANUFACTURE_RESOURCE_OVERLAPS_MULTIPLIER";
        /// <summary>
        /// Same string as ParametersSolverParametersExtended; both constants lead to one setting
        /// row.
        /// </summary>
        public const string MANUFACTURE_SOLVER_PARAMETERS_EXTENDED = "MANUFACTURE_SOLVER_PARAMETERS_EXTENDED";
        public const string MANUFACTURE_TOTAL_DISTANCE_MULTIPLIER = "MANUFACTURE_TOTAL_DISTANCE_MULTIPLIER";

        /// <summary>
        /// Unlike the other SETTINGS_ constants, this key has no MANUFACTURE_ prefix; the SETTINGS_
        /// part belongs to the identifier only, never to the stored key.
        /// </summary>
        public const string SETTINGS_MANAGING_BOM_TO_OPERATIONS = "MANAGING_BOM_TO_OPERATIONS";
        /// <summary>
        /// From here on each identifier is its key with SETTINGS_ put in front, for example
        /// SETTINGS_MANUFACTURE_DOCTOBUFOR holds MANUFACTURE_DOCTOBUFOR.
        /// </summary>
        public const string SETTINGS_MANUFACTURE_DISABLE_CHECKPLANNING_QTYS = "MANUFACTURE_DISABLE_CHECKPLANNING_QTYS";
        /// <summary>
        /// The TOBUFOR keys come one per document kind: document, income, issue, transfer, trash,
        /// and the income, issue and trash corrections, each as its own key.
        /// </summary>
        public const string SETTINGS_MANUFACTURE_DOCTOBUFOR = "MANUFACTURE_DOCTOBUFOR";
        public const string SETTINGS_MANUFACTURE_INCOMECORRECTIONTOBUFOR = "MANUFACTURE_INCOMECORRECTIONTOBUFOR";
        public const string SETTINGS_MANUFACTURE_INCOMETOBUFOR = "MANUFACTURE_INCOMETOBUFOR";
        public const string SETTINGS_MANUFACTURE_ISSUECORRECTIONTOBUFOR = "MANUFACTURE_ISSUECORRECTIONTOBUFOR";
        public const string SETTINGS_MANUFACTURE_ISSUETOBUFOR = "MANUFACTURE_ISSUETOBUFOR";
        /// <summary>
        /// The NAMEADD keys come in pairs numbered 1 and 2 for BOOL, CMB, DATE, NUM and STR, ten
        /// keys in all.
        /// </summary>
        public const string SETTINGS_MANUFACTURE_NAMEADDBOOL1 = "MANUFACTURE_NAMEADDBOOL1";
        public const string SETTINGS_MANUFACTURE_NAMEADDBOOL2 = "MANUFACTURE_NAMEADDBOOL2";
        public const string SETTINGS_MANUFACTURE_NAMEADDCMB1 = "MANUFACTURE_NAMEADDCMB1";
        /// <summary>
        /// Only the two CMB keys have a QUERY companion; each QUERY key sits right after the CMB
        /// key with the same number.
        /// </summary>
        public const string SETTINGS_MANUFACTURE_NAMEADDCMB1QUERY = "MANUFACTURE_NAMEADDCMB1QUERY";
        public const string SETTINGS_MANUFACTURE_NAMEADDCMB2 = "MANUFACTURE_NAMEADDCMB2";
        public const string SETTINGS_MANUFACTURE_NAMEADDCMB2QUERY = "MANUFACTURE_NAMEADDCMB2QUERY";
        public const string SETTINGS_MANUFACTURE_NAMEADDDATE1 = "MANUFACTURE_NAMEADDDATE1";
        public const string SETTINGS_MANUFACTURE_NAMEADDDATE2 = "MANUFACTURE_NAMEADDDATE2";
        public const string SETTINGS_MANUFACTURE_NAMEADDNUM1 = "MANUFACTURE_NAMEADDNUM1";
        public const string SETTINGS_MANUFACTURE_NAMEADDNUM2 = "MANUFACTURE_NAMEADDNUM2";
        public const string SETTINGS_MANUFACTURE_NAMEADDSTR1 = "MANUFACTURE_NAMEADDSTR1";
        public const string SETTINGS_MANUFACTURE_NAMEADDSTR2 = "MANUFACTURE_NAMEADDSTR2";
        public const string SETTINGS_MANUFACTURE_NONSTOCALCTYPEREAL = "MANUFACTURE_NONSTOCALCTYPEREAL";
        public const string SETTINGS_MANUFACTURE_TRANSFERTOBUFOR = "MANUFACTURE_TRANSFERTOBUFOR";
        public const string SETTINGS_MANUFACTURE_TRASHCORRECTIONTOBUFOR = "MANUFACTURE_TRASHCORRECTIONTOBUFOR";
        /// <summary>
        /// The trash key and TRASHCORRECTIONTOBUFOR above are two distinct keys, so a change meant
        /// for both kinds of trash document has to touch both.
        /// </summary>
        public const string SETTINGS_MANUFACTURE_TRASHTOBUFOR = "MANUFACTURE_TRASHTOBUFOR";
    }
}

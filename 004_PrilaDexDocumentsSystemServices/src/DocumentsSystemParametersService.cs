/*
 * Reads and writes firm-level parameters and the links between contractors. Its methods are static
 * and return a result object that gathers errors and caught exceptions.
 * `DocumentsSystemParametersService` copies stored boolean firm parameters into
 * `ParametersService`, but only during a database upgrade. It also turns two signing flags into a
 * default `SigningSelection` and runs licence checks. `CoordinationService` reads, adds and
 * deletes rows in the coordinations table; each change is saved through the
 * "SCTReservedCommandSave" command after the rows are edited in memory.
 */
using PrilaDex.Documents.Services;
using PrilaDex.DocumentsSystem.Services.DataSet;
using PrilaDex.eTaxDeclarations.Services;
using PrilaDex.PayrollSocialSecurity.Services;
using PrilaDex.SecuritySignatures;
using PrilaDex.Tools;
using Symfonia.Common.DAL;
using Symfonia.Common.Defs;
using Symfonia.Common.Users;
using System;
using System.Collections.Generic;
using System.Data;
using static PrilaDex.DocumentsSystem.Services.DocumentsSystemParameters;
namespace PrilaDex.DocumentsSystem.Services
{
    public static class DocumentsSystemParametersService
    {
        #region Obsolete

        private static readonly Guid _force_Etd = new Guid("6c098f2d-4065-45b0-baad-47a96e231c36");
        #endregion

        public static IResult MigrateParameters()
        {
            CResult res = new CResult($"{nameof(DocumentsSystemParametersService)}.{nameof(MigrateParameters)}");
            try
            {
                // Outside a database upgrade, nothing is read or written and an empty result is
                // returned.
                if (DatabaseUpgradingScope.Upgrading)
                {
                    //Odczyt parametroów Funckji z podrzędnych
                    var firmParametersDT = new ParametersDataSet.FirmParametersDataTable();
                    // Only rows whose boolean value is not null are read, so parameters with no
                    // stored boolean are left out of the migration.
                    ICondition[] conditions = new CCondition[1] { new CCondition(firmParametersDT.BoolParameterValueColumn, SSOperationType.IsNotNull) };

                    IDALResult resFirm = DALFExec.ExecuteCmd(DALMaker.MakeReadRequest(firmParametersDT, conditions));
                    // A failed read stops the migration before any parameter is written.
                    if (res.Check(resFirm).Error)
                        return res;
                    List<ParameterValue> bools = new List<ParameterValue>();
                    // A parameter GUID in a bad format makes the Guid constructor throw. The catch
                    // below then takes the exception, so none of the collected values are written.
                    foreach (DataRow row in resFirm.ResultDataSet.Tables[0].Rows)
                    {
                        var val = new ParameterValue(new Guid(row[firmParametersDT.ParameterGuidColumn.ColumnName].ToString()));
                        // The comparison is exact and case-sensitive: the value is true only when
                        // the text form is "True" (as a boolean column gives), and any other text
                        // becomes false.
                        val.Value = bool.TrueString == row[firmParametersDT.BoolParameterValueColumn.ColumnName].ToString();
                        bools.Add(val);
                    }
                    // All collected values are written in one call, after the whole table has been
                    // read; when no rows match, an empty list is passed.
                    if (res.Check(ParametersService.SetBoolParametersValues(bools)).Error)
                        return res;
                }
            }
            catch (Exception ex)
            {
                res.Add(ex);
            }
            return res;
        }


        public static IResult GetDefaultSigningSelection(out SigningSelection defaultSelection)
        {
            CResult res = new CResult($"FSigns.{nameof(GetDefaultSigningSelection)}");
            // The out value is set before the try, so callers get `doNotSign` even when reading a
            // parameter throws.
            defaultSelection = SigningSelection.doNotSign;
            try
            {
                bool bData = ParametersService.GetBoolParameterValue(ParametersFuncionality.EDF_Use_Data);
                bool bVisualisation = ParametersService.GetBoolParameterValue(ParametersFuncionality.EDF_Use_Visualisation);
                // Mapping of the two flags: visualisation and data gives `signXMLBoth`;
                // visualisation only gives `signXMLOption1`; data only gives `signXMLOption2`;
                // neither keeps `doNotSign`.
                if (bVisualisation == true)
                {
                    if (bData == true)
                        defaultSelection = SigningSelection.signXMLBoth;
                    else
                        defaultSelection = SigningSelection.signXMLOption1;
                }
                else if (bData == true)
                {
                    defaultSelection = SigningSelection.signXMLOption2;
                }
            }
            catch (Exception ex)
            {
                res.Add(ex);
            }
            return res;
        }



        public static IResult CheckElectronicInvoicesUsage()
        {
            CResult res = new CResult($"FFirmParameters.{nameof(CheckElectronicInvoicesUsage)}");
            try
            {
                // The "Usage" checks pass the flags as false, true, while the "Licence" and
                // "Existing" checks pass true, false to the same licensing call.
                if (res.Check(ParametersService.CheckFuncionalityLicencing(ApplicationFuncionality.ElectronicInvoices, false, true))
                    .Error)
                    return res;
            }
            catch (Exception ex)
            {
                res.Add(ex);
            }
            return res;
        }

        public static IResult CheckElectronicInvoicesLicence(Guid documentsTypeGuid)
        {
            CResult res = new CResult($"FFirmParameters.{nameof(CheckElectronicInvoicesLicence)}");
            try
            {
                // The licence is checked first; the document limit for the given type is only
                // checked when the licence check has no error.
                if (res.Check(ParametersService.CheckFuncionalityLicencing(ApplicationFuncionality.ElectronicInvoices, true, false))
                    .Error)
                    return res;
                // The document type GUID is used only here, so the two invoice licence methods
                // differ only by this limit check.
                if (res.Check(FDocuments.CheckDocumentLimit(documentsTypeGuid))
                    .Error)
                    return res;
            }
            catch (Exception ex)
            {
                res.Add(ex);
            }
            return res;
        }
        public static IResult CheckElectronicInvoicesLicenceExisting()
        {

            CResult res = new CResult($"FFirmParameters.{nameof(CheckElectronicInvoicesLicenceExisting)}");
            try
            {
                if (res.Check(ParametersService.CheckFuncionalityLicencing(ApplicationFuncionality.ElectronicInvoices, true, false))
                    .Error)
                    return res;
            }
            catch (Exception ex)
            {
                res.Add(ex);
            }
            return res;
        }
        public static IResult CheckElectronicTaxDeclarationsUsage()
        {
            CResult res = new CResult($"FFirmParameters.{nameof(CheckElectronicTaxDeclarationsUsage)}");
            try
            {
                if (res.Check(ParametersService.CheckFuncionalityLicencing(ApplicationFuncionality.ElectronicTaxDeclarations, false, true))
                    .Error)
                    return res;
            }
            catch (Exception ex)
            {
                res.Add(ex);
            }
            return res;
        }
        public static IResult CheckElectronicTaxDeclarationsExisting()
        {
            CResult res = new CResult($"FFirmParameters.{nameof(CheckElectronicTaxDeclarationsUsage)}");
            try
            {
                // Same licensing call and flags as `CheckElectronicInvoicesLicenceExisting`,
                // applied to electronic tax declarations instead.
                if (res.Check(ParametersService.CheckFuncionalityLicencing(ApplicationFuncionality.ElectronicTaxDeclarations, true, false))
                    .Error)
                    return res;
            }
            catch (Exception ex)
            {
                res.Add(ex);
            }
            return res;
        }

    }

    /// <summary>
    /// Serwis powiązań pomiędzy kontrahentami
    /// </summary>
    public static class CoordinationService
    {
        /// <summary>
        /// Dodaje powiązanie.
        /// </summary>
        ///  <param name="guidSource">Guid kontrahenta źródłowego.</param>
        /// <param name="guidDest">Guid kontrahenta</param>
        /// <returns>Wynik operacji.</returns>
        public static IResult AddCoordination(Guid guidSource, Guid guidDest)
        {
            // The validator result becomes the method result, and the insert below runs after the
            // validation step.
            var res = SCTParamsValidator.Validate("Coordinations.GetCoordination",
                new CParamValidator("guidSource",guidSource),
                    new CParamValidator("guidDest", guidDest));

            try
            {
                var coordinationTable = new DataSet.SubjectsDS.CoordinationsDataTable();

                // Each new link gets a fresh GUID key, so a second call with the same pair adds a
                // second row.
                coordinationTable.AddCoordinationsRow(Guid.NewGuid(), guidSource, guidDest);
                // Saving a table holding only the new row writes just that row.
                res.Add(DALFExec.ExecuteCmd("SCTReservedCommandSave", coordinationTable));

            }
            catch (Exception ex)
            {
                res.Add(ex);
            }
            return res;
        }
        /// <summary>
        /// Usuwa powiązanie.
        /// </summary>
        ///  <param name="guidSource">Guid kontrahenta źródłowego.</param>
        /// <param name="guidDest">Guid kontrahenta</param>
        /// <returns>Wynik operacji.</returns>
        public static IResult RemoveCoordination(Guid guidSource, Guid guidDest)
        {
            var res = SCTParamsValidator.Validate("Coordinations.RemoveCoordination",
               new CParamValidator("guidSource", guidSource),
                   new CParamValidator("guidDest", guidDest));

            try
            {
                var coordinationTable = new DataSet.SubjectsDS.CoordinationsDataTable();

                // Both conditions apply together, so only rows that link exactly this source to
                // this destination are loaded.
                CDALRequest reqAct = DALMaker.MakeReadRequest(coordinationTable,
                  new ICondition[] { new CCondition(coordinationTable.GuidSourceColumn, guidSource),
                                      new CCondition(coordinationTable.GuidDestColumn, guidDest) });

                if (res.Check(DALFExec.ExecuteCmd(reqAct)).Error)
                    return res;
                // When nothing matches, the method returns with no save and no error.
                if (coordinationTable == null || coordinationTable.Rows.Count == 0)
                    return res;
                // Rows loaded from the database are only marked as deleted by `Delete`, so they
                // stay in the collection and the loop can finish. The save below then sends the
                // deletions.
                foreach (DataSet.SubjectsDS.CoordinationsRow row in coordinationTable.Rows)
                {
                    row.Delete();
                }
                res.Add(DALFExec.ExecuteCmd("SCTReservedCommandSave", coordinationTable));

            }
            catch (Exception ex)
            {
                res.Add(ex);
            }
            return res;
        }
        /// <summary>
        /// Usuwa powiązanie.
        /// </summary>
        ///  <param name="guidDest">Guid kontrahenta</param>
        /// <returns>Wynik operacji.</returns>
        public static IResult RemoveCoordinations( Guid guidDest)
        {
            var res = SCTParamsValidator.Validate("Coordinations.RemoveCoordinations",
                   new CParamValidator("guidDest", guidDest));

            try
            {
                // The permission is checked before any read, so a user without the contractor-link
                // removal right changes nothing.
                if(res.Add(SecurityManager.CheckCurrentUserOperationRight(PermissionData.RDF_Permission_RemoveContractorAlignment)).Error)
                    return res;
                var coordinationTable = new DataSet.SubjectsDS.CoordinationsDataTable();

                // Every link that points to this destination is loaded, whatever its source.
                CDALRequest reqAct = DALMaker.MakeReadRequest(coordinationTable,
                  new ICondition[]
                  { new CCondition(coordinationTable.GuidDestColumn, guidDest) });

                if (res.Check(DALFExec.ExecuteCmd(reqAct)).Error)
                    return res;
                if (coordinationTable == null || coordinationTable.Rows.Count == 0)
                    return res;
                foreach (DataSet.SubjectsDS.CoordinationsRow row in coordinationTable.Rows)
                {
                    row.Delete();
                }
                res.Add(DALFExec.ExecuteCmd("SCTReservedCommandSave", coordinationTable));

            }
            catch (Exception ex)
            {
                res.Add(ex);
            }
            return res;
        }

        

        /// <summary>
        /// Usuwa powiązanie.
        /// </summary>
       /// <returns>Wynik operacji.</returns>
        public static IResult RemoveCoordinations()
        {
            var res = new CResult("Coordinations.RemoveCoordinations");
            try
            {
                var coordinationTable = new DataSet.SubjectsDS.CoordinationsDataTable();

                // An empty condition list loads the whole coordinations table, so every link is
                // deleted. This overload has no parameter validation and no permission check.
                CDALRequest reqAct = DALMaker.MakeReadRequest(coordinationTable,
                  Array.Empty<ICondition>());

                if (res.Check(DALFExec.ExecuteCmd(reqAct)).Error)
                    return res;
                if (coordinationTable == null || coordinationTable.Rows.Count == 0)
                    return res;
                foreach (DataSet.SubjectsDS.CoordinationsRow row in coordinationTable.Rows)
                {
                    row.Delete();
                }
                res.Add(DALFExec.ExecuteCmd("SCTReservedCommandSave", coordinationTable));

            }
            catch (Exception ex)
            {
                res.Add(ex);
            }
            return res;
        }

        /// <summary>
        /// Pobiera powiazania koordynujace dane ID kontrahenta 
        /// </summary>
        /// <param name="guidDest">Guid kontrahenta</param> 
        /// <param name="guidsSource">Guidy kontrahentow źródłowych.</param>
        /// <returns>Wynik operacji.</returns>
        public static IResult GetCoordinationsFromDest(Guid guidDest, out List<Guid> guidsSource)
        {
            var res = SCTParamsValidator.Validate("Coordinations.GetCoordinationFromDest",
                new CParamValidator("guidDest", guidDest));
            // The list is created before the try, so callers always get a list, empty when no link
            // is found or an error occurs.
            guidsSource = new List<Guid>();
            try
            {
                var coordinationTable = new DataSet.SubjectsDS.CoordinationsDataTable();
                CDALRequest reqAct = DALMaker.MakeReadRequest(coordinationTable,
                  new ICondition[] { new CCondition(coordinationTable.GuidDestColumn, guidDest) });

                if (res.Check(DALFExec.ExecuteCmd(reqAct)).Error)
                    return res;
                if (coordinationTable == null || coordinationTable.Rows.Count == 0)
                    return res;
                // At most one source is returned: the loop adds the first row and stops.
                foreach (DataSet.SubjectsDS.CoordinationsRow row in coordinationTable.Rows)
                {
                    guidsSource.Add(row.GuidSource);
                    //Jest maksymalnie jedno powiązanie dla kontrahenta docelowego.
                    break;
                }

            }
            catch (Exception ex)
            {
                res.Add(ex);
            }
            return res;
        }
        /// <summary>
        /// Pobiera powiazania koordynujace dane ID kontrahenta 
        /// </summary>
        /// <param name="guidSource">Guid kontrahenta</param> 
        /// <param name="guidDest">Guid kontrahenta.</param>
        /// <returns>Wynik operacji.</returns>
        public static IResult GetCoordinationFromSource(Guid guidSource,  out Guid guidDest)
        {
            var res = SCTParamsValidator.Validate("Coordinations.GetCoordination",
                new CParamValidator("guidSource", guidSource));
            // `Guid.Empty` stays the answer when there is no link, when the linked contractor no
            // longer exists, or when an error occurs.
            guidDest = Guid.Empty;
            try
            {
                var coordinationTable = new DataSet.SubjectsDS.CoordinationsDataTable();
                // Only the first matching row is used; any further rows for the same source are
                // not checked.
                CDALRequest reqAct = DALMaker.MakeReadRequest(coordinationTable,
                  new ICondition[] { new CCondition(coordinationTable.GuidSourceColumn, guidSource)} );

                if (res.Check(DALFExec.ExecuteCmd(reqAct)).Error)
                    return res;
                if (coordinationTable == null || coordinationTable.Rows.Count == 0)
                    return res;
                foreach (DataSet.SubjectsDS.CoordinationsRow row in coordinationTable.Rows)
                {
                    IRepositoryContractor contractor = null;
                    // The result of the contractor lookup is not checked; only a null contractor
                    // is acted on.
                    ContractorService.GetContractor(out contractor, row.GuidDest);
                    if(contractor == null)
                    {
                        //Jeżeli kontrahent nie istnieje usuwamy powiązanie.
                        RemoveCoordination(guidSource, row.GuidDest);
                    }
                    else
                    {
                        guidDest = row.GuidDest;
                    }
                    //Jest maksymalnie jedno powiązanie dla kontrahenta źródłowego.
                    break;
                }

            }
            catch (Exception ex)
            {
                res.Add(ex);
            }
            return res;
        }
    }




}

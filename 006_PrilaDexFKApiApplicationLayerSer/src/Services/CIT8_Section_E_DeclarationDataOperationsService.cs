/*
 * Handles the CustomSelectionChanged operation for the CIT8 section E declaration. Given the row
 * indexes ticked in one of four tables (E51, E52, E53W, E53Z), it totals their WZ and settlement
 * values and writes the selection count and both sums into that table's summary fields.
 * ExecuteOperation dispatches by operation name to the summing routine. That routine builds the
 * declaration DTO from the call's arguments through the metadata DTO factory, picks the table by
 * comparing DataXPath with the precomputed row paths, and returns the updated DTO through the same
 * factory. Any other operation name gets an informational not-implemented result.
 */
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Enums;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.FK.Api.Interfaces.Metadata.DTO;
using SageCommonsMetadataInterfacesServices = PrilaDex.Common.Metadata.API.Services;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PrilaDex.FK.Api.ApplicationLayer.Server.Services
{
    /// <summary>
    /// Operacje na danych struktury <see cref="CIT8_Section_E_Declaration"/>
    /// </summary>
    public class CIT8_Section_E_DeclarationDataOperationsService : SageCommonsMetadataInterfacesServices.IDataOperationsService
    {
        /// <summary>
        /// Used twice per selection change: once to build the declaration DTO from the arguments,
        /// once to turn the updated DTO into the OperationResult.
        /// </summary>
        private readonly SageCommonsMetadataInterfacesServices.IMetadataDTOFactory _metadataDTOFactory;
        protected readonly SageCommonsMetadataInterfacesServices.IDataToValuesService _dataToValuesService;

        /// <summary>
        /// nameof applied to the constant itself yields the text CIT8_Section_E_Declaration, which
        /// is the root element of every XPath below.
        /// </summary>
        private const string CIT8_Section_E_Declaration = nameof(CIT8_Section_E_Declaration);

        /// <summary>
        /// Child element names of the four selectable tables. Joined to the root, they form the
        /// DataXPath values that decide which table gets summed.
        /// </summary>
        private const string CIT8_Section_E51_Declaration = "SectionE51";
        private const string CIT8_Section_E52_Declaration = "SectionE52";
        private const string CIT8_Section_E53W_Declaration = "SectionE53W";
        private const string CIT8_Section_E53Z_Declaration = "SectionE53Z";

        /// <summary>
        /// Compared with operationArgs.DataXPath by exact string equality, so the incoming path
        /// must match what JoinWithRoot produces character for character.
        /// </summary>
        private static readonly string XPath_CIT8_Section_E51_Declaration_Row = XPathExtensions.JoinWithRoot(CIT8_Section_E_Declaration, CIT8_Section_E51_Declaration);
        private static readonly string XPath_CIT8_Section_E52_Declaration_Row = XPathExtensions.JoinWithRoot(CIT8_Section_E_Declaration, CIT8_Section_E52_Declaration);
        private static readonly string XPath_CIT8_Section_E53W_Declaration_Row = XPathExtensions.JoinWithRoot(CIT8_Section_E_Declaration, CIT8_Section_E53W_Declaration);
        private static readonly string XPath_CIT8_Section_E53Z_Declaration_Row = XPathExtensions.JoinWithRoot(CIT8_Section_E_Declaration, CIT8_Section_E53Z_Declaration);

        /// <summary>
        /// The root path is only listed in DataXPaths. In the summing routine it matches none of
        /// the row paths and so falls into the final branch.
        /// </summary>
        private static readonly string XPath_CIT8_Section_E_Declaration = XPathExtensions.JoinWithRoot(CIT8_Section_E_Declaration);

        public CIT8_Section_E_DeclarationDataOperationsService(
            SageCommonsMetadataInterfacesServices.IMetadataDTOFactory metadataDTOFactory,
            SageCommonsMetadataInterfacesServices.IDataToValuesService dataToValuesService)
        {
            _metadataDTOFactory = metadataDTOFactory;
            _dataToValuesService = dataToValuesService;
        }

        /// <summary>
        /// Returns true only for CustomSelectionChanged; every other name, CRUD names included, is
        /// reported as not executable.
        /// </summary>
        public OperationResult CanExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            switch (operationArgs.OperationName)
            {
                case "CustomSelectionChanged":
                    return new OperationResult(operationArgs, true);

                default:
                    return new OperationResult(operationArgs, false);
            }
        }

        /// <summary>
        /// Wywołuje odpowiednią metodę w zależności od nazwy operacji
        /// </summary>
        public OperationResult ExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            // The context spans the whole dispatch, so it is disposed after the chosen routine
            // returns or throws.
            using (var ctx = new Common.Application.OperationContext())
            {
                switch (operationArgs.OperationName)
                {
                    case "CustomSelectionChanged":
                        return ExecuteOperationCalculateTicked(operationArgs);

                    default:
                        return ExecuteOperationNotImplemented(operationArgs);
                }
            }
        }

        private OperationResult ExecuteOperationCalculateTicked(ExecuteOperationArgs operationArgs)
        {
            // The DTO is rebuilt from the arguments on every call. Only the summary fields below
            // are written into it before it is returned.
            var dataout = _metadataDTOFactory.Create<CIT8_Section_E_Declaration>(operationArgs, true);

            // Without a SelectedItems parameter no totals are set and the DTO goes back as built.
            if (operationArgs.OperationParams.ContainsKey("SelectedItems"))
            {
                // The selected values are matched against each row's _Index, not against the row's
                // position in the list.
                List<int> SelectedIndexes = operationArgs.GetParam<List<int>>("SelectedItems");
                // E51 and E52 accumulate SettlementValueInYear into SumSettlementValue. E53W and
                // E53Z accumulate SettlementValueAfterYear into SumSettlementValueWZAfter.
                double SumWZ = 0;
                double SumSettlementValue = 0;
                double SumSettlementValueWZAfter = 0;
                if (operationArgs.DataXPath.Equals(XPath_CIT8_Section_E51_Declaration_Row))
                {
                    // Example: selection [0, 2] over rows with WzValue 100, 50, 30 and
                    // SettlementValueInYear 10, 5, 3 gives SumSelectedE51 2, SumSelectedWZE51 130
                    // and SumSelectedYearE51 13.
                    var filteredRecordsE51 = dataout.SectionE51.GetItems<CIT8_Section_E51_DeclarationLight>(
                                            nameof(CIT8_Section_E51_DeclarationLight.WzValue),
                                            nameof(CIT8_Section_E51_DeclarationLight.SettlementValueInYear)).Where(pE51 => SelectedIndexes.Contains(pE51._Index));

                    foreach (var tmpe51 in filteredRecordsE51)
                    {
                        SumWZ += tmpe51.WzValue;
                        SumSettlementValue += tmpe51.SettlementValueInYear;
                    }
                    // The count is the length of the selection list. An index with no matching
                    // row, or a repeated index, still adds one, while each matching row enters the
                    // sums only once.
                    dataout.SumSelectedE51.Value = SelectedIndexes.Count;
                    dataout.SumSelectedWZE51.Value = SumWZ;
                    dataout.SumSelectedYearE51.Value = SumSettlementValue;
                }
                else if (operationArgs.DataXPath.Equals(XPath_CIT8_Section_E52_Declaration_Row))
                {
                    var filteredRecordsE52 = dataout.SectionE52.GetItems<CIT8_Section_E52_DeclarationLight>(
                                            nameof(CIT8_Section_E52_DeclarationLight.WzValue),
                                            nameof(CIT8_Section_E52_DeclarationLight.SettlementValueInYear)).Where(pE52 => SelectedIndexes.Contains(pE52._Index));

                    foreach (var tmpe52 in filteredRecordsE52)
                    {
                        SumWZ += tmpe52.WzValue;
                        SumSettlementValue += tmpe52.SettlementValueInYear;
                    }
                    dataout.SumSelectedE52.Value = SelectedIndexes.Count;
                    dataout.SumSelectedWZE52.Value = SumWZ;
                    dataout.SumSelectedYearE52.Value = SumSettlementValue;
                }
                else if (operationArgs.DataXPath.Equals(XPath_CIT8_Section_E53W_Declaration_Row))
                {
                    // The after-year tables total SettlementValueAfterYear instead, but still
                    // write that total to their SumSelectedYear field.
                    var filteredRecordsE53W = dataout.SectionE53W.GetItems<CIT8_Section_E53W_DeclarationLight>(
                                            nameof(CIT8_Section_E53W_DeclarationLight.WzValue),
                                            nameof(CIT8_Section_E53W_DeclarationLight.SettlementValueAfterYear)).Where(pE53W => SelectedIndexes.Contains(pE53W._Index));

                    foreach (var tmpe53w in filteredRecordsE53W)
                    {
                        SumWZ += tmpe53w.WzValue;
                        SumSettlementValueWZAfter += tmpe53w.SettlementValueAfterYear;
                    }
                    dataout.SumSelectedE53W.Value = SelectedIndexes.Count;
                    dataout.SumSelectedWZE53W.Value = SumWZ;
                    dataout.SumSelectedYearE53W.Value = SumSettlementValueWZAfter;
                }
                else
                {
                    // Any DataXPath that matched none of the earlier paths, the root path
                    // included, is treated as the E53Z table.
                    var filteredRecordsE53Z = dataout.SectionE53Z.GetItems<CIT8_Section_E53Z_DeclarationLight>(
                                            nameof(CIT8_Section_E53Z_DeclarationLight.WzValue),
                                            nameof(CIT8_Section_E53Z_DeclarationLight.SettlementValueAfterYear)).Where(pE53Z => SelectedIndexes.Contains(pE53Z._Index));

                    foreach (var tmpe53z in filteredRecordsE53Z)
                    {
                        SumWZ += tmpe53z.WzValue;
                        SumSettlementValueWZAfter += tmpe53z.SettlementValueAfterYear;
                    }
                    dataout.SumSelectedE53Z.Value = SelectedIndexes.Count;
                    dataout.SumSelectedWZE53Z.Value = SumWZ;
                    dataout.SumSelectedYearE53Z.Value = SumSettlementValueWZAfter;
                }


            }
            // operacja zakończona sukcesem
            return _metadataDTOFactory.GetResult(dataout, operationArgs);
        }

        /// <summary>
        /// Reports the unsupported operation and path as an information-level message in the result
        /// instead of throwing.
        /// </summary>
        public OperationResult ExecuteOperationNotImplemented(ExecuteOperationArgs operationArgs)
        {
            return new OperationResult(
                operationArgs,
                $"Operacja '{operationArgs.OperationName}' dla danych '{operationArgs.DataXPath}' nie jest zaimplementowana",
                MessageSeverity.Information);
        }

        public DataOperation GetOperation(string dataXPath, string operationName)
        {
            // CRUD names yield null. Any other name is looked up in the list from GetOperations,
            // which holds only CustomSelectionChanged.
            return CRUDOperations.IsCRUD(operationName) ?
                    null : GetOperations(dataXPath).GetOperationByName(operationName);
        }

        public IList<DataOperation> GetOperations(string dataXPath)
        {
            // The same single custom operation is offered for every path: the root and each table
            // alike.
            var ret = new List<DataOperation>
            {
                new DataOperation(dataXPath, "CustomSelectionChanged"),
            };
            return ret;
        }


        /// <summary>
        /// Static initializers run in textual order, so this array must stay below the XPath fields
        /// it reads, or it would capture null entries.
        /// </summary>
        private static string[] allOperations { get; } =
       new string[] { XPath_CIT8_Section_E_Declaration, XPath_CIT8_Section_E51_Declaration_Row, XPath_CIT8_Section_E52_Declaration_Row,
                      XPath_CIT8_Section_E53W_Declaration_Row, XPath_CIT8_Section_E53Z_Declaration_Row }.ToArray();

        /// <summary>
        /// Lista wszystkich XPath-ów, dla których system metadanych wywołuje operacje GET/POST
        /// </summary>
        public static IList<string> DataXPaths
        {
            // Every call returns the same static array, holding the root path followed by the four
            // row paths.
            get { return allOperations; }
        }
    }
}

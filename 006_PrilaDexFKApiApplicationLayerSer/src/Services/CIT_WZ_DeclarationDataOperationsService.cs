/*
 * Handles the CustomSelectionChanged operation for the CIT-WZ declaration, whose parts B, C, D and
 * E are tables with selectable rows. When rows are ticked, it sums the WZ value and a settlement
 * value over the chosen rows of the part named by DataXPath. It stores the selection count and
 * both sums in that part's summary fields. The metadata DTO factory both builds the declaration
 * from the operation arguments and packs the modified declaration into the result. Operation names
 * other than CustomSelectionChanged are declined by CanExecuteOperation and answered with an
 * informational message by ExecuteOperation.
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
    /// Operacje na danych struktury <see cref="CIT_WZ_Declaration"/> i jej tabel z 'elementami'
    /// </summary>
    public class CIT_WZ_DeclarationDataOperationsService : SageCommonsMetadataInterfacesServices.IDataOperationsService
    {
        /// <summary>
        /// Creates the CIT_WZ_Declaration DTO at the start of the summing routine and wraps it into
        /// the OperationResult at the end.
        /// </summary>
        private readonly SageCommonsMetadataInterfacesServices.IMetadataDTOFactory _metadataDTOFactory;
        protected readonly SageCommonsMetadataInterfacesServices.IDataToValuesService _dataToValuesService;

        /// <summary>
        /// Evaluates to the string CIT_WZ_Declaration, used as the root segment of every path in
        /// this class.
        /// </summary>
        private const string CIT_WZ_Declaration = nameof(CIT_WZ_Declaration);

        /// <summary>
        /// Element names of the four part tables. Their joined paths are what a caller's DataXPath
        /// is checked against.
        /// </summary>
        private const string CIT_WZ_DeclarationPartB = "PartB";
        private const string CIT_WZ_DeclarationPartC = "PartC";
        private const string CIT_WZ_DeclarationPartD = "PartD";
        private const string CIT_WZ_DeclarationPartE = "PartE";

        /// <summary>
        /// Exact string comparison against these decides the branch, so a path built any other way
        /// reaches the PartE branch.
        /// </summary>
        private static readonly string XPath_CIT_WZ_DeclarationPartB_Row = XPathExtensions.JoinWithRoot(CIT_WZ_Declaration, CIT_WZ_DeclarationPartB);
        private static readonly string XPath_CIT_WZ_DeclarationPartC_Row = XPathExtensions.JoinWithRoot(CIT_WZ_Declaration, CIT_WZ_DeclarationPartC);
        private static readonly string XPath_CIT_WZ_DeclarationPartD_Row = XPathExtensions.JoinWithRoot(CIT_WZ_Declaration, CIT_WZ_DeclarationPartD);
        private static readonly string XPath_CIT_WZ_DeclarationPartE_Row = XPathExtensions.JoinWithRoot(CIT_WZ_Declaration, CIT_WZ_DeclarationPartE);

        /// <summary>
        /// Used only in DataXPaths. It never equals a part path, so a call on the root is summed as
        /// PartE.
        /// </summary>
        private static readonly string XPath_CIT_WZ_Declaration = XPathExtensions.JoinWithRoot(CIT_WZ_Declaration);

        public CIT_WZ_DeclarationDataOperationsService(
            SageCommonsMetadataInterfacesServices.IMetadataDTOFactory metadataDTOFactory,
            SageCommonsMetadataInterfacesServices.IDataToValuesService dataToValuesService)
        {
            _metadataDTOFactory = metadataDTOFactory;
            _dataToValuesService = dataToValuesService;
        }

        /// <summary>
        /// CustomSelectionChanged is the only name answered with true; all others, CRUD names too,
        /// get false.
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
            // Both the summing call and the not-implemented reply run inside this context, which
            // is disposed when either returns or throws.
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
            // A fresh DTO comes from the operation arguments each time. This method changes only
            // the selected part's three summary fields.
            var dataout = _metadataDTOFactory.Create<CIT_WZ_Declaration>(operationArgs, true);

            // If the caller sent no selection, the DTO is returned without recomputing any totals.
            if (operationArgs.OperationParams.ContainsKey("SelectedItems"))
            {
                // These numbers are compared with each row's _Index property, not with its
                // position in the sequence.
                List<int> SelectedIndexes = operationArgs.GetParam<List<int>>("SelectedItems");
                // Parts B and C fill SumSettlementValue from SettlementValueInYear. Parts D and E
                // fill SumSettlementValueWZAfter from SettlementValueAfterYear.
                double SumWZ = 0;
                double SumSettlementValue = 0;
                double SumSettlementValueWZAfter = 0;
                if (operationArgs.DataXPath.Equals(XPath_CIT_WZ_DeclarationPartB_Row))
                {
                    // Example: selection [1, 3] over rows with _Index 1, 2, 3, WzValue 40, 20, 10
                    // and SettlementValueInYear 4, 2, 1 gives SumSelectedB 2, SumSelectedWZB 50
                    // and SumSelectedYearB 5.
                    var filteredRecordsB = dataout.PartB.GetItems<CIT_WZ_DeclarationPartBLight>(
                                            nameof(CIT_WZ_DeclarationPartBLight.WzValue),
                                            nameof(CIT_WZ_DeclarationPartBLight.SettlementValueInYear)).Where(pb => SelectedIndexes.Contains(pb._Index));

                    foreach (var tmpb in filteredRecordsB)
                    {
                        SumWZ += tmpb.WzValue;
                        SumSettlementValue += tmpb.SettlementValueInYear;
                    }
                    // The count comes from the selection list itself, so indexes with no matching
                    // row and repeated indexes are counted, while each matching row is summed
                    // once.
                    dataout.SumSelectedB.Value = SelectedIndexes.Count;
                    dataout.SumSelectedWZB.Value = SumWZ;
                    dataout.SumSelectedYearB.Value = SumSettlementValue;
                }
                else if (operationArgs.DataXPath.Equals(XPath_CIT_WZ_DeclarationPartC_Row))
                {
                    var filteredRecordsC = dataout.PartC.GetItems<CIT_WZ_DeclarationPartCLight>(
                                            nameof(CIT_WZ_DeclarationPartCLight.WzValue),
                                            nameof(CIT_WZ_DeclarationPartCLight.SettlementValueInYear)).Where(pc => SelectedIndexes.Contains(pc._Index));

                    foreach (var tmpc in filteredRecordsC)
                    {
                        SumWZ += tmpc.WzValue;
                        SumSettlementValue += tmpc.SettlementValueInYear;
                    }
                    dataout.SumSelectedC.Value = SelectedIndexes.Count;
                    dataout.SumSelectedWZC.Value = SumWZ;
                    dataout.SumSelectedYearC.Value = SumSettlementValue;
                }
                else if (operationArgs.DataXPath.Equals(XPath_CIT_WZ_DeclarationPartD_Row))
                {
                    // Part D sums SettlementValueAfterYear and stores it in SumSelectedYearD, as
                    // part E does below.
                    var filteredRecordsD = dataout.PartD.GetItems<CIT_WZ_DeclarationPartDLight>(
                                            nameof(CIT_WZ_DeclarationPartDLight.WzValue),
                                            nameof(CIT_WZ_DeclarationPartDLight.SettlementValueAfterYear)).Where(pd => SelectedIndexes.Contains(pd._Index));

                    foreach (var tmpd in filteredRecordsD)
                    {
                        SumWZ += tmpd.WzValue;
                        SumSettlementValueWZAfter += tmpd.SettlementValueAfterYear;
                    }
                    dataout.SumSelectedD.Value = SelectedIndexes.Count;
                    dataout.SumSelectedWZD.Value = SumWZ;
                    dataout.SumSelectedYearD.Value = SumSettlementValueWZAfter;
                }
                else
                {
                    // Reached for any DataXPath other than parts B, C and D, the root path
                    // included.
                    var filteredRecordsE = dataout.PartE.GetItems<CIT_WZ_DeclarationPartELight>(
                                            nameof(CIT_WZ_DeclarationPartELight.WzValue),
                                            nameof(CIT_WZ_DeclarationPartELight.SettlementValueAfterYear)).Where(pe => SelectedIndexes.Contains(pe._Index));

                    foreach (var tmpe in filteredRecordsE)
                    {
                        SumWZ += tmpe.WzValue;
                        SumSettlementValueWZAfter += tmpe.SettlementValueAfterYear;
                    }
                    dataout.SumSelectedE.Value = SelectedIndexes.Count;
                    dataout.SumSelectedWZE.Value = SumWZ;
                    dataout.SumSelectedYearE.Value = SumSettlementValueWZAfter;
                }


            }
            // operacja zakończona sukcesem
            return _metadataDTOFactory.GetResult(dataout, operationArgs);
        }

        /// <summary>
        /// Returns an information-level message naming the operation and data path instead of
        /// raising an error.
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
            // CRUD operation names give null. Other names are searched in the one-element list
            // from GetOperations.
            return CRUDOperations.IsCRUD(operationName) ?
                    null : GetOperations(dataXPath).GetOperationByName(operationName);
        }

        public IList<DataOperation> GetOperations(string dataXPath)
        {
            // The path is not inspected, so every path, the root and each part alike, is offered
            // the same custom operation.
            var ret = new List<DataOperation>
            {
                new DataOperation(dataXPath, "CustomSelectionChanged"),
            };
            return ret;
        }


        /// <summary>
        /// Must stay after the XPath fields it reads, because static initializers run in
        /// declaration order and earlier placement would capture nulls.
        /// </summary>
        private static string[] allOperations { get; } =
       new string[] { XPath_CIT_WZ_Declaration, XPath_CIT_WZ_DeclarationPartB_Row, XPath_CIT_WZ_DeclarationPartC_Row,
                      XPath_CIT_WZ_DeclarationPartD_Row, XPath_CIT_WZ_DeclarationPartE_Row }.ToArray();

        /// <summary>
        /// Lista wszystkich XPath-ów, dla których system metadanych wywołuje operacje GET/POST
        /// </summary>
        public static IList<string> DataXPaths
        {
            // Every call returns this same static array: the root path and then the four part
            // paths.
            get { return allOperations; }
        }
    }
}

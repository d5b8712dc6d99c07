/*
 * Drives the WPF screen that splits one foreign order position into several rows, dividing its net
 * and gross values and its advance invoice amounts among them. GetOperations ties the changed data
 * path to operation names, and ExecuteOperation sends each name to a handler. Each handler
 * rebuilds a typed ForeignOrderPositionDivision from the operation arguments through the metadata
 * DTO factory, changes it and, apart from Update, returns it through that factory. Changing the
 * split count runs the automatic division, and editing a row's net or gross recomputes the other
 * side for all rows. Validation checks each row and the totals against the original position,
 * while Update shares the advance invoices out over the rows, has the division service check them
 * and asks the user to confirm. Mutable state lives only in the data rebuilt per call; the fields
 * hold injected services.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Handel.ApplicationLayer.Documents.Consts;
using PrilaDex.Handel.Core.Interfaces.Repositories.Products;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Services.Documents;
using PrilaDex.Common.Business.Interfaces.Common;
using PrilaDex.Common.Interfaces;
using System.Windows;
using System.Windows.Input;
using PrilaDex.Handel.BusinessLayer.Entities;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services
{
    /// <summary>
    /// Klasa implementuje interfejs <see cref="IDataOperationsService"/> metadanowego fundamentu
    /// na potrzeby wywołań metodniczych związanych z elementami GUI (wyliczanie wartości atrybutów kontrolek, wywołanie operacji, itp.).
    /// </summary>
    [SuppressMessage("ReSharper", "InvalidXmlDocComment")]
    public class ForeignOrderPositionDivisionDataOperationsServiceWithGUI : IDataOperationsService
    {
        /// <summary>
        /// Builds the typed division data from the operation arguments; every handler except Update
        /// and the not-implemented fallback returns its changes through GetResult.
        /// </summary>
        private readonly IMetadataDTOFactory _metadataDTOFactory;
        /// <summary>
        /// Used by Update to explain why a split is refused and to ask the user for the final
        /// confirmation.
        /// </summary>
        private readonly Common.Interfaces.IShowMessage _showMessage;
        /// <summary>
        /// Drives the progress display during the automatic division: Maximum is the number of
        /// rows, and Value advances as each row is created.
        /// </summary>
        private readonly IOperationProgressService _operationProgressService;

        #region Repositories
        /// <summary>
        /// Builds a request from the division data and checks the advance invoice split before
        /// Update can succeed.
        /// </summary>
        private readonly IForeignOrderPositionDivisionService _foreignOrderPositionDivisionService;
        /// <summary>
        /// Supplies the original position's VAT rate, whose Value is passed to every net/gross
        /// conversion.
        /// </summary>
        private readonly Handel.Core.Interfaces.Repositories.Products.IVatRatesRepository _vatRatesRepository;
        /// <summary>
        /// Converts amounts between net and gross for a VAT rate; this class rounds its results to
        /// two places with RoundToX.
        /// </summary>
        private readonly IPriceCalculationService _priceCalculationService;
        #endregion

        public ForeignOrderPositionDivisionDataOperationsServiceWithGUI(IMetadataDTOFactory metadataDTOFactory, Common.Interfaces.IShowMessage showMessage, IOperationProgressService operationProgressService, IForeignOrderPositionDivisionService foreignOrderPositionDivisionService, Handel.Core.Interfaces.Repositories.Products.IVatRatesRepository vatRatesRepository, IPriceCalculationService priceCalculationService)
        {            
            _metadataDTOFactory = metadataDTOFactory;
            _showMessage = showMessage;
            _operationProgressService = operationProgressService;
            _foreignOrderPositionDivisionService = foreignOrderPositionDivisionService;
            _vatRatesRepository = vatRatesRepository;
            _priceCalculationService = priceCalculationService;
        }

        /// <summary>
        /// Implementacja interfejs <see cref="IDataOperationsService.CanExecuteOperation"/>. 
        /// </summary>
        /// <param name="operationArgs">Parametry operacji</param>
        /// <returns>Rezultat sprawdzenia wraz z danymi przekazaymi jako parametry</returns>
        public OperationResult CanExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            // The accepted names must stay in step with the cases in ExecuteOperation; any other
            // name gets the same error result as an unknown operation.
            switch (operationArgs.OperationName)
            {
                case "ValueChanged":
                case "Validation":
                case "Update":
                // nameof yields the private method's name, so renaming ForeignOrderPositionDivide
                // also renames the operation registered in GetOperations.
                case nameof(ForeignOrderPositionDivide):
                case "ForeignOrderPositionDivisionAddPosition":
                case "ForeignOrderPositionDivisionDeletePosition":                    
                    return new OperationResult(operationArgs, true);                    
                default:
                    return ExecuteOperationNotImplemented(operationArgs);
            }
        }

        /// <summary>
        /// Implementacja interfejs <see cref="IDataOperationsService.ExecuteOperation"/>. 
        /// </summary>
        /// <param name="operationArgs">Parametry operacji</param>
        /// <returns>Rezultat sprawdzenia wraz z danymi przekazaymi jako parametry</returns>
        public OperationResult ExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            // Each handler rebuilds the division data from operationArgs itself, so the handlers
            // share nothing but the injected services.
            switch (operationArgs.OperationName)
            {
                case "ValueChanged":
                    return ExecuteValueChanged(operationArgs);
                case "Validation":
                    return ExecuteValidation(operationArgs);
                case "Update":
                    return ExecuteUpdate(operationArgs);
                case nameof(ForeignOrderPositionDivide):
                    return ExecuteForeignOrderPositionDivide(operationArgs);
                case "ForeignOrderPositionDivisionAddPosition":
                    return ExecuteForeignOrderPositionDivisionAddPosition(operationArgs);
                case "ForeignOrderPositionDivisionDeletePosition":
                    return ExecuteForeignOrderPositionDivisionDeletePosition(operationArgs);
                default:
                    return ExecuteOperationNotImplemented(operationArgs);
            }            
        }

        /// <summary>
        /// Implementacja interfejs <see cref="IDataOperationsService.GetOperation"/>. 
        /// </summary>
        /// <param name="dataXPath">XPath odwołania do danych, które zmieniły stan.</param>
        /// <param name="operationName">Nazwa operacji</param>
        /// <returns>Metoda zwraca operację wywoływaną na komponentach na zmianę (wartości, widoczności, itp.), dostępności lub walidacji.</returns>
        public DataOperation GetOperation(string dataXPath, string operationName)
        {
            // Searches only the list GetOperations builds for this path; the add, delete, update
            // and value-changed operations are found for any path.
            return GetOperations(dataXPath).GetOperationByName(operationName);
        }

        /// <summary>
        /// Implementacja interfejs <see cref="IDataOperationsService.GetOperations"/>. 
        /// </summary>
        /// <param name="dataXPath">XPath odwołania do danych, które zmieniły stan.</param>
        /// <returns>
        /// Metoda zwraca definicję operacji wywoływanych na komponentach
        /// (na zmianę, widoczności, dostępności lub walidacji) w przypadku zmiany stanu danych.
        /// </returns>
        public IList<DataOperation> GetOperations(string dataXPath)
        {
            // The split count path gets the automatic division and the root path gets validation.
            // Every path, including ones outside DataXPaths, gets add, delete, update and
            // value-changed.
            var dataOperations = new List<DataOperation>();

            if (dataXPath == XPathExtensions.JoinWithRoot("ForeignOrderPositionDivision", "NumberOfItemsAfterSplit"))
            {
                dataOperations.AddRange(new List<DataOperation>
                {
                    new DataOperation(dataXPath, nameof(ForeignOrderPositionDivide), "BuildIn")
                    {
                        // Priority 100 is the highest value set in this method, and the -1000 on
                        // Update is the lowest.
                        ExecutionPriority = 100
                    }
                });
            }

            if (dataXPath == XPathExtensions.JoinWithRoot("ForeignOrderPositionDivision"))
            {
                dataOperations.AddRange(new List<DataOperation>
                {
                    new DataOperation(dataXPath, "Validation")                    
                });
            }

            dataOperations.Add(new DataOperation(dataXPath, "ForeignOrderPositionDivisionAddPosition"));
            dataOperations.Add(new DataOperation(dataXPath, "ForeignOrderPositionDivisionDeletePosition")); 
            dataOperations.Add(new DataOperation(dataXPath, "Update")
            {
                ExecutionPriority = -1000
            });
            dataOperations.Add(new DataOperation(dataXPath, "ValueChanged"));

            return dataOperations;
        }

        /// <summary>
        /// Lista XPath danych wspieranych przez serwis.
        /// </summary>
        public static IList<string> DataXPaths => new[]
        {   
            XPathExtensions.JoinWithRoot("ForeignOrderPositionDivision"),
            XPathExtensions.JoinWithRoot("ForeignOrderPositionDivision", "NumberOfItemsAfterSplit")
        };

        /// <summary>
        /// Metoda przelicza wartości netto lub brutto pozycji po zmianie wartości pozycji.
        /// </summary>
        /// <param name="operationArgs">Parametry operacji</param>
        /// <returns>Wynik zawierający zaktualizowane za pomocą operacji dane.</returns>
        private OperationResult ExecuteValueChanged(ExecuteOperationArgs operationArgs)
        {
            // FieldPath names the edited cell; it is used both to find the row and to tell whether
            // that row's gross or net field changed.
            var eventParams = operationArgs.OperationParams["EventParams"] as ExecuteEventOperationParams;
            var divisionData = _metadataDTOFactory.Create<ForeignOrderPositionDivision>(operationArgs);

            var divisionPosition = divisionData.ForeignOrderDivisionPositions.GetRowByPath<ForeignOrderPositionDivisionPosition>(eventParams.FieldPath);

            // An edit outside the position rows returns the data unchanged.
            if (divisionPosition == null)
                return _metadataDTOFactory.GetResult(divisionData, operationArgs);
                
            // A gross edit recomputes the net of every row, not only the edited one, because the
            // rounding difference is then placed on a single row chosen from all of them.
            if (divisionPosition.PositionValueGross.IsField(eventParams.FieldPath))
            {
                _vatRatesRepository.GetById(divisionData.OriginalPosition.VatRateId.Value);

                SetPositionsNetValuesWithRounding(divisionData);
            }

            // A net edit likewise recomputes the gross of all rows. It is checked separately from
            // the gross case above.
            if (divisionPosition.PositionValueNet.IsField(eventParams.FieldPath))
            {
                _vatRatesRepository.GetById(divisionData.OriginalPosition.VatRateId.Value);

                SetPositionsGrossValuesWithRounding(divisionData);
            }

            return _metadataDTOFactory.GetResult(divisionData, operationArgs);
        }

        /// <summary>
        /// Metoda implementuje walidację danych.
        /// </summary>
        /// <param name="operationArgs">Parametry operacji</param>
        /// <returns>Wynik walidacji.</returns>
        private OperationResult ExecuteValidation(ExecuteOperationArgs operationArgs)
        {
            // Errors and warnings are attached to the collection or to the offending cell rather
            // than thrown, and GetResult carries them back.
            var divisionData = _metadataDTOFactory.Create<ForeignOrderPositionDivision>(operationArgs);

            // At least two rows are required; this error is attached to the whole collection.
            if (divisionData.ForeignOrderDivisionPositions.Count < 2)
                divisionData.ForeignOrderDivisionPositions.AddError("Musisz dodać przynajmniej dwie pozycje.");

            // Light copies are read with the listed props, and GetXSourceRow maps each one back to
            // its grid row so that its error lands on that row's cell.
            var positions = divisionData.ForeignOrderDivisionPositions.GetItems<ForeignOrderPositionDivisionPositionLight>(ForeignOrderPositionDivisionPositionLight.Props);

            // The settled advance must not exceed the advance assigned to the row; for example,
            // advance 40 with 50 settled flags the row's gross cell.
            positions.Where(p => p.AdvanceInvoicesSettledValueSumGross > p.AdvanceInvoicesValueSumGross).ToList().ForEach(pos =>
                pos.GetXSourceRow<ForeignOrderPositionDivisionPosition>().PositionValueGross.AddError(BaseDocumentMessages.ForeignOrderPositionDivisionPostionAdvanceInvoiceAmountGreaterThanSettlementAmount(pos.OrdinalNumber.GetValueOrDefault(), pos.AdvanceInvoicesValueSumGross, pos.AdvanceInvoicesSettledValueSumGross))
            );

            // The advance assigned to a row must fit within its gross value; for example, an
            // advance of 60 on a 50.00 row is an error.
            positions.Where(p => p.AdvanceInvoicesValueSumGross > p.PositionValueGross).ToList().ForEach(pos =>
                pos.GetXSourceRow<ForeignOrderPositionDivisionPosition>().PositionValueGross.AddError(BaseDocumentMessages.ForeignOrderPositionDivisionPostionAmountGreaterThanAdvanceInvoiceAmount(pos.OrdinalNumber.GetValueOrDefault(), pos.AdvanceInvoicesValueSumGross, pos.PositionValueGross))
            );

            // Anything below 0.01 counts as not greater than zero. The gross and net checks are
            // separate, so each marks its own cell.
            positions.Where(p => p.PositionValueGross < 0.01m).ToList().ForEach(pos =>
                pos.GetXSourceRow<ForeignOrderPositionDivisionPosition>().PositionValueGross.AddError(BaseDocumentMessages.ForeignOrderPositionDivisionPostionAmountNotGreaterThanZero(pos.OrdinalNumber.GetValueOrDefault(), pos.PositionValueGross))
            );

            positions.Where(p => p.PositionValueNet < 0.01m).ToList().ForEach(pos =>
                pos.GetXSourceRow<ForeignOrderPositionDivisionPosition>().PositionValueNet.AddError(BaseDocumentMessages.ForeignOrderPositionDivisionPostionAmountNotGreaterThanZero(pos.OrdinalNumber.GetValueOrDefault(), pos.PositionValueNet))
            );

            // Totals are compared exactly, with no tolerance, against the original position's
            // amounts.
            var positionsSum = positions.Sum(p => p.PositionValueGross);
            var originalPositionGrossSum = divisionData.OriginalPosition.PositionValueGross.Value;

            var positionsSumNet = positions.Sum(p => p.PositionValueNet);
            var originalPositionNetSum = divisionData.OriginalPosition.PositionValueNet.Value;

            string message;
            // Gross totals are checked for gross-priced positions, where a mismatch is an error,
            // and for summative VAT, where it is only a warning if the price is net. For example,
            // a net price with summative VAT and a gross sum 0.01 off gives a warning.
            if (divisionData.IsGrossPrice.Value || divisionData.IsSummativeVat.Value)
            {
                if (positionsSum != originalPositionGrossSum)
                {
                    message = BaseDocumentMessages.ForeignOrderPositionDivisionValueSumInconsistency(originalPositionGrossSum, positionsSum, "brutto");

                    if (!divisionData.IsGrossPrice.Value)
                        divisionData.ForeignOrderDivisionPositions.AddWarning(message);
                    else
                        divisionData.ForeignOrderDivisionPositions.AddError(message);
                }
            }

            // Net totals follow the mirror rule: they are checked for net-priced positions (error)
            // and for summative VAT (warning if the price is gross). With summative VAT both
            // totals are checked, and a mismatch is an error only on the side the price is kept
            // in.
            if (!divisionData.IsGrossPrice.Value || divisionData.IsSummativeVat.Value)
            {
                if (positionsSumNet != originalPositionNetSum)
                {
                    message = BaseDocumentMessages.ForeignOrderPositionDivisionValueSumInconsistency(originalPositionNetSum, positionsSumNet, "netto");

                    if (divisionData.IsGrossPrice.Value)
                        divisionData.ForeignOrderDivisionPositions.AddWarning(message);
                    else
                        divisionData.ForeignOrderDivisionPositions.AddError(message);
                }
            }

            return _metadataDTOFactory.GetResult(divisionData, operationArgs);
        }

        /// <summary>
        ///  Metoda rozdziela zaliczki na nowe pozycje i prosi o potwierdzenie podziału.
        /// </summary>
        /// <param name="operationArgs">Parametry operacji</param>
        /// <returns>Wynik uaktualnienia.</returns>
        private OperationResult ExecuteUpdate(ExecuteOperationArgs operationArgs)
        {
            // Every refusal below returns this unsuccessful result with BreakOperationsSequence
            // set; only a Yes answer at the end returns OperationResult.Ok instead.
            var result = new OperationResult(operationArgs, false)
            {
                BreakOperationsSequence = true
            };
            var divisionData = _metadataDTOFactory.Create<ForeignOrderPositionDivision>(operationArgs);
            var positions = divisionData.ForeignOrderDivisionPositions.GetItems<ForeignOrderPositionDivisionPosition>();

            // The original position's advance invoice entries are the source, and their amounts
            // are handed to the new rows in row order, first row first.
            var advanceInvoicePositions = divisionData.OriginalPosition.AdvanceInvoiceDivisionPositions.GetItems<AdvanceInvoiceDivisionPosition>();
            
            decimal v;
            decimal settleValue;
            // Pool of settled gross still to be handed out; settled amounts go to the earliest
            // rows that take from an entry.
            var totalAdvanceInvoicesSettledValueGross = advanceInvoicePositions.Sum(p => p.SettledValueGross.Value);
            // Old gross still unassigned for each advance entry, keyed by its index j; it shrinks
            // as rows take parts of that entry.
            var oldAdvanceInvoicesValueSumGr = new Dictionary<int, decimal>(advanceInvoicePositions.Count);

            for (var i = 0; i < advanceInvoicePositions.Count; i++)
            {
                oldAdvanceInvoicesValueSumGr[i] = advanceInvoicePositions[i].OldValueGross.Value;
            }

            for (var i = 0; i < positions.Count; i++)
            {
                // Each row's advance entries are rebuilt from scratch, so repeated updates do not
                // pile up entries.
                positions[i].AdvanceInvoiceDivisionPositions.DeleteAll();

                // v is the advance gross this row must still receive; the inner loop takes it from
                // the entries in order until it reaches zero.
                v = positions[i].AdvanceInvoicesValueSumGross.Value;
                for (var j = 0; j < advanceInvoicePositions.Count; j++)
                {
                    if (v <= 0)
                        break;

                    // settleValue is this entry's settled gross, capped by what is left in the
                    // pool.
                    settleValue = Math.Min(totalAdvanceInvoicesSettledValueGross, advanceInvoicePositions[j].SettledValueGross.Value);
                    // The row takes its remaining need minus the pool plus this entry's settled
                    // part, capped by what is left of the entry. Example: one entry with old value
                    // 100 and 30 settled, and rows needing 60 and 40. Row 1 gets settle 30 and
                    // deduct min(100, 60-30+30)=60; row 2 gets settle 0 and deduct min(40,
                    // 40-0+0)=40.
                    var deductValue = Math.Min(oldAdvanceInvoicesValueSumGr[j], v - totalAdvanceInvoicesSettledValueGross + settleValue);

                    v -= deductValue;

                    // A non-positive share adds no entry for this row.
                    if (deductValue <= 0)
                        continue;

                    // The new entry copies the source entry's identifiers and old values and
                    // records this row's share as NewValueGross.
                    var advanceInvoicePosition = positions[i].AdvanceInvoiceDivisionPositions.AddNew<AdvanceInvoiceDivisionPosition>();
                    
                    advanceInvoicePosition.SettledValueGross.Value = settleValue;
                    advanceInvoicePosition.OldForeignOrderNodeId.Value = advanceInvoicePositions[j].OldForeignOrderNodeId.Value;
                    advanceInvoicePosition.OldForeignOrderOrdinalNumber.Value = advanceInvoicePositions[j].OldForeignOrderOrdinalNumber.Value;
                    advanceInvoicePosition.OldForeignOrderPositionId.Value = advanceInvoicePositions[j].OldForeignOrderPositionId.Value;
                    advanceInvoicePosition.OldValueGross.Value = advanceInvoicePositions[j].OldValueGross.Value;
                    // True once an earlier row has already taken part of this entry. In the
                    // example above, row 1's entry is false (100 < 100 fails) and row 2's is true
                    // (40 < 100).
                    advanceInvoicePosition.IsNewPosition.Value = oldAdvanceInvoicesValueSumGr[j] < advanceInvoicePositions[j].OldValueGross.Value;
                    // Only the row with ordinal 1 keeps the old node and ordinal number; every
                    // other row gets -1 in both.
                    advanceInvoicePosition.NewForeignOrderNodeId.Value = positions[i].OrdinalNumber.Value == 1 ? advanceInvoicePositions[j].OldForeignOrderNodeId.Value : -1;
                    advanceInvoicePosition.NewForeignOrderOrdinalNumber.Value = positions[i].OrdinalNumber.Value == 1 ? advanceInvoicePositions[j].OldForeignOrderOrdinalNumber.Value : -1;
                    advanceInvoicePosition.NewValueGross.Value = deductValue;
                    advanceInvoicePosition.DocumentId.Value = advanceInvoicePositions[j].DocumentId.Value;
                    advanceInvoicePosition.PositionId.Value = advanceInvoicePositions[j].PositionId.Value;

                    // Both pools shrink only for entries that were actually created.
                    totalAdvanceInvoicesSettledValueGross -= settleValue;
                    oldAdvanceInvoicesValueSumGr[j] -= deductValue;

                    // A share smaller than the settled amount it carries stops the whole update
                    // with a message and the unsuccessful result.
                    if (deductValue < settleValue)
                    {
                        _showMessage.ShowMessage("Wartość jednej z zaliczek jest poniżej kwoty rozliczonej!");
                        return result;
                    }
                }
            }
            
            // The service receives the full division, including the rebuilt advance entries, and
            // refuses a split that would change the advance document's VAT, as the refusal message
            // states.
            var request = _foreignOrderPositionDivisionService.CreateRequest(divisionData, operationArgs);

            if (!_foreignOrderPositionDivisionService.CheckAdvanceInvoiceDivision(request))
            {
                _showMessage.ShowMessage("Nie można podzielić pozycji zaliczek. Dokonany w ten sposób podział zmieniłby wartość VAT dokumentu zaliczki.");
                return result;
            }
            
            var userQuestionsMessage = "Uwaga! Zaliczkowanych pozycji zamówienia nie będzie już można usunąć z zamówienia po ich podziale. Czy na pewno chcesz potwierdzić podział pozycji zamówienia?";
            // Only a Yes answer succeeds; any other answer returns the unsuccessful result.
            if (_showMessage.ShowQuestion(userQuestionsMessage) == MessageResult.Yes)
            {
                return OperationResult.Ok(operationArgs);
            }
            return result;
        }

        /// <summary>
        ///  Metoda wykonuje podzielenie pozycji przez ilość
        /// </summary>
        /// <param name="operationArgs">Parametry operacji</param>
        /// <returns>Wynik dzielenia pozycji.</returns>
        private OperationResult ExecuteForeignOrderPositionDivide(ExecuteOperationArgs operationArgs)
        {
            var divisionData = _metadataDTOFactory.Create<ForeignOrderPositionDivision>(operationArgs);

            divisionData.ForeignOrderDivisionPositions.GetItems<ForeignOrderPositionDivisionPosition>();

            // Invalid data is returned with its validation messages, and no division takes place.
            if (!divisionData.Validate())
                return _metadataDTOFactory.GetResult(divisionData, operationArgs);

            // The wait cursor and progress display are switched on around the division and
            // switched off after it.
            ShowWaitCursor();
            _operationProgressService.IsOperationInProgress = true;
            // Maximum equals the row count, which UpdateProgress values 0 to n-1 run toward.
            _operationProgressService.Maximum = divisionData.NumberOfItemsAfterSplit.Value.Value;

            ForeignOrderPositionDivide(divisionData);

            _operationProgressService.IsOperationInProgress = false;
            HideWaitCursor();

            return _metadataDTOFactory.GetResult(divisionData, operationArgs);
        }

        /// <summary>
        /// Rounds halves away from zero instead of to even, so 0.125 becomes 0.13 rather than 0.12;
        /// two decimal places unless another count is given.
        /// </summary>
        private decimal RoundToX(decimal value, int decimals = 2)
        {            
            return Math.Round(value, decimals, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Appends a blank light row numbered after the existing ones (the first gets 1) and copies
        /// in the original shortcut and description. The caller then sets the amounts by index.
        /// </summary>
        private void InitializePosition(List<ForeignOrderPositionDivisionPositionLight> newPositions, ForeignOrderPositionDivision divisionData)
        {
            var index = newPositions.Count;
            newPositions.Add(new ForeignOrderPositionDivisionPositionLight());
            newPositions[index].OrdinalNumber = index + 1;
            newPositions[index].Shortcut = divisionData.OriginalPosition.Shortcut.Value;
            newPositions[index].Description = divisionData.OriginalPosition.Description.Value;
        }

        private void ForeignOrderPositionDivide(ForeignOrderPositionDivision divisionData)
        {
            // Existing rows are dropped first, so a count below 1 leaves the list empty.
            divisionData.ForeignOrderDivisionPositions.DeleteAll();

            // A missing count is treated as 1, which yields a single row holding the whole
            // position.
            var numberOfItemsAfterSplit = divisionData.NumberOfItemsAfterSplit.Value.GetValueOrDefault(1);

            if (numberOfItemsAfterSplit < 1)
                return;

            UpdateProgress(0, numberOfItemsAfterSplit);

            decimal newAdvanceInvoicesValueSumGrLeft;
            decimal newAdvanceInvoicesValueSumGrRight;
            decimal newPositionValueGrossPositionLeft;
            decimal newPositionValueGrossPositionRight;
            decimal newPositionValueNetPositionLeft;
            decimal newPositionValueNetPositionRight;

            // The whole settled advance gross of the original position goes to the first row.
            var advanceInvoicesToSettle = divisionData.OriginalPosition.AdvanceInvoicesSettledValueSumGross.Value;
            var positionValueNet = divisionData.OriginalPosition.PositionValueNet.Value;
            var positionValueGross = divisionData.OriginalPosition.PositionValueGross.Value;
            var advanceInvoicesValueSumGross = divisionData.OriginalPosition.AdvanceInvoicesValueSumGross.Value;

            // With PropSplitAdvance set, the first row takes an equal share but no less than the
            // settled sum; advance 100, settled 50 and n=3 give max(33.33…, 50)=50. Without it,
            // the first row takes the whole advance and the other rows get 0.
            if (divisionData.PropSplitAdvance.Value)
                newAdvanceInvoicesValueSumGrLeft = Math.Max(advanceInvoicesValueSumGross / numberOfItemsAfterSplit, advanceInvoicesToSettle);
            else
                newAdvanceInvoicesValueSumGrLeft = advanceInvoicesValueSumGross;

            // The unrounded first share is subtracted so the remainder stays exact. From here on,
            // Right holds the first row's rounded share and Left holds the share of each other
            // row.
            advanceInvoicesValueSumGross -= newAdvanceInvoicesValueSumGrLeft;
            
            newAdvanceInvoicesValueSumGrRight = RoundToX(newAdvanceInvoicesValueSumGrLeft, 2);
            // For n=1 there are no other rows, so their share is 0 and the division by n-1 is
            // skipped. For example, advance 100, settled 0 and n=3 give a first share of 33.33, a
            // remainder of 66.666… and 33.33 for each other row.
            newAdvanceInvoicesValueSumGrLeft = numberOfItemsAfterSplit > 1 ? RoundToX(advanceInvoicesValueSumGross / (numberOfItemsAfterSplit - 1), 2) : 0;

            var vatRate = _vatRatesRepository.GetById(divisionData.OriginalPosition.VatRateId.Value);
            
            // The price side leads: for gross prices the gross is divided and the net derived, and
            // for net prices the reverse. The derived side is recomputed for all rows at the end.
            if (divisionData.IsGrossPrice.Value)
            {
                // The first row's gross is at least its rounded advance, so the validation rule
                // that advance must not exceed gross holds for that row.
                newPositionValueGrossPositionLeft = Math.Max(positionValueGross / numberOfItemsAfterSplit, newAdvanceInvoicesValueSumGrRight);

                positionValueGross -= newPositionValueGrossPositionLeft;
                
                newPositionValueGrossPositionRight = RoundToX(newPositionValueGrossPositionLeft, 2);
                newPositionValueGrossPositionLeft = numberOfItemsAfterSplit > 1 ? RoundToX(positionValueGross / (numberOfItemsAfterSplit - 1), 2) : 0;
                
                // The net is derived from the already rounded gross of the first row.
                newPositionValueNetPositionRight = _priceCalculationService.Gross2Net(newPositionValueGrossPositionRight, vatRate.Value);

                positionValueNet -= newPositionValueNetPositionRight;
                
                newPositionValueNetPositionRight = RoundToX(newPositionValueNetPositionRight, 2);
                newPositionValueNetPositionLeft = RoundToX(_priceCalculationService.Gross2Net(newPositionValueGrossPositionLeft, vatRate.Value), 2);
            }
            else
            {
                // In net mode the first row's advance is converted to net, so the first row's net
                // can be floored at it in the same way.
                var advanceInvoicesValueSumNetRight = RoundToX(_priceCalculationService.Gross2Net(newAdvanceInvoicesValueSumGrRight, vatRate.Value), 2);
                newPositionValueNetPositionRight = Math.Max(positionValueNet / numberOfItemsAfterSplit, advanceInvoicesValueSumNetRight);

                positionValueNet -= newPositionValueNetPositionRight;
                
                newPositionValueNetPositionRight = RoundToX(newPositionValueNetPositionRight, 2);
                newPositionValueNetPositionLeft = numberOfItemsAfterSplit > 1 ? RoundToX(positionValueNet / (numberOfItemsAfterSplit - 1), 2) : 0;

                newPositionValueGrossPositionRight = _priceCalculationService.Net2Gross(newPositionValueNetPositionRight, vatRate.Value);

                positionValueGross -= newPositionValueGrossPositionRight;

                newPositionValueGrossPositionRight = RoundToX(newPositionValueGrossPositionRight, 2);
                newPositionValueGrossPositionLeft = RoundToX(_priceCalculationService.Net2Gross(newPositionValueNetPositionLeft, vatRate.Value), 2);
            }

            // Index 0 is the first row; rows 1 to n-1 are filled in the loop below.
            var newPositions = new List<ForeignOrderPositionDivisionPositionLight>(numberOfItemsAfterSplit);

            InitializePosition(newPositions, divisionData);
            newPositions[0].AdvanceInvoicesValueSumGross = newAdvanceInvoicesValueSumGrRight;
            newPositions[0].PositionValueNet = newPositionValueNetPositionRight;
            newPositions[0].PositionValueGross = newPositionValueGrossPositionRight;
            // Only the first row receives settled advance, which matches the floor set above.
            newPositions[0].AdvanceInvoicesSettledValueSumGross = advanceInvoicesToSettle;

            for (var i = 1; i < numberOfItemsAfterSplit; i++)
            {
                UpdateProgress(i, numberOfItemsAfterSplit);

                InitializePosition(newPositions, divisionData);
                newPositions[i].AdvanceInvoicesValueSumGross = newAdvanceInvoicesValueSumGrLeft;
                
                // The remainder shrinks by each row's rounded share, and the last row adds
                // whatever is left, rounded. For example, 66.666… minus 33.33 twice leaves
                // 0.00666…, so the last row gets 33.33+0.01=33.34 and the three rows total 100.00.
                advanceInvoicesValueSumGross -= newAdvanceInvoicesValueSumGrLeft;
                
                if (i == numberOfItemsAfterSplit - 1)
                {
                    newPositions[i].AdvanceInvoicesValueSumGross += RoundToX(advanceInvoicesValueSumGross, 2);
                    advanceInvoicesValueSumGross = decimal.Zero;
                }

                // For rows after the first, only the leading side is set here; the other side is
                // filled by the Set…WithRounding call once the rows are stored.
                if (divisionData.IsGrossPrice.Value)
                {
                    newPositions[i].PositionValueGross = newPositionValueGrossPositionLeft;
                    
                    positionValueGross -= newPositionValueGrossPositionLeft;
                    
                    if (i == numberOfItemsAfterSplit - 1)
                    {
                        newPositions[i].PositionValueGross += RoundToX(positionValueGross, 2);
                        positionValueGross = decimal.Zero;
                    }
                }
                else
                {
                    newPositions[i].PositionValueNet = newPositionValueNetPositionLeft;

                    positionValueNet -= newPositionValueNetPositionLeft;

                    if (i == numberOfItemsAfterSplit - 1)
                    {
                        newPositions[i].PositionValueNet += RoundToX(positionValueNet, 2);
                        positionValueNet = decimal.Zero;
                    }
                }
            }
            
            // The light rows are written into the collection, and then the derived side is
            // recomputed for every row with the rounding correction.
            divisionData.ForeignOrderDivisionPositions.AddItems<ForeignOrderPositionDivisionPositionLight, ForeignOrderPositionDivisionPosition>(newPositions, ForeignOrderPositionDivisionPositionLight.Props);

            if(divisionData.IsGrossPrice.Value)
                SetPositionsNetValuesWithRounding(divisionData);
            else
                SetPositionsGrossValuesWithRounding(divisionData);
        }

        /// <summary>
        /// Recomputes each row's gross from its net, rounded to two places, then puts the rounding
        /// difference on one row and writes back only PositionValueGross.
        /// </summary>
        private void SetPositionsGrossValuesWithRounding(ForeignOrderPositionDivision divisionData)
        {
            var positions = divisionData.ForeignOrderDivisionPositions.GetItems<ForeignOrderPositionDivisionPositionLight>(ForeignOrderPositionDivisionPositionLight.Props); 
            var vatRate = _vatRatesRepository.GetById(divisionData.OriginalPosition.VatRateId.Value);
            ForeignOrderPositionDivisionPositionLight lastLargestPos = null;

            foreach (var pos in positions)
            {
                pos.PositionValueGross = RoundToX(_priceCalculationService.Net2Gross(pos.PositionValueNet, vatRate.Value),2);
                pos._Modified = true;
            }

            // With summative VAT no row is chosen, so no correction is made; validation then
            // reports any gross mismatch as a warning when the price is net.
            if (!divisionData.IsSummativeVat.Value)
            {
                // The candidate is the row with the highest net among those at or above
                // LargestPositionValue. Ties go to the highest ordinal, because LastOrDefault
                // takes the end of the ascending order.
                lastLargestPos = positions
                    .Where(p => p.PositionValueNet >= divisionData.LargestPositionValue.Value)
                    .OrderBy(p => p.PositionValueNet)
                    .ThenBy(p => p.OrdinalNumber)
                    .LastOrDefault();
            }

            var posSumNet = positions.Sum(p => p.PositionValueNet);
            
            // The correction applies only when the row nets add up exactly to the original net and
            // the candidate is above LargestPositionValue. If it equals that value, it also
            // qualifies with an ordinal above 1, or with ordinal 1 when the original's ordinal is
            // at least LargestPositionOrdinalNumber.
            if (divisionData.OriginalPosition.PositionValueNet.Value == posSumNet && lastLargestPos != null && (lastLargestPos.PositionValueNet > divisionData.LargestPositionValue.Value || (lastLargestPos.PositionValueNet == divisionData.LargestPositionValue.Value && (lastLargestPos.OrdinalNumber > 1 || (lastLargestPos.PositionValueNet == divisionData.LargestPositionValue.Value && lastLargestPos.OrdinalNumber == 1 && divisionData.OriginalPosition.OrdinalNumber.Value >= divisionData.LargestPositionOrdinalNumber.Value)))))
            {
                // posSumNet is reused here to hold the gross total.
                posSumNet = positions.Sum(p => p.PositionValueGross);

                // delta is the rounding gap. An original gross of 123.00 against rows of 41.00,
                // 41.00 and 41.01 gives -0.01, and the chosen row drops to 41.00.
                var delta = divisionData.OriginalPosition.PositionValueGross.Value - posSumNet;
                lastLargestPos.PositionValueGross = lastLargestPos.PositionValueGross + delta;
            }

            // Only the gross column is written back, so net values stay as they were entered.
            divisionData.ForeignOrderDivisionPositions.SetItems(positions, "PositionValueGross");
        }

        /// <summary>
        /// Mirror of SetPositionsGrossValuesWithRounding: nets are derived from grosses, the row is
        /// chosen by gross value, the net gap is added to it, and only PositionValueNet is written
        /// back.
        /// </summary>
        private void SetPositionsNetValuesWithRounding(ForeignOrderPositionDivision divisionData)
        {
            var positions = divisionData.ForeignOrderDivisionPositions.GetItems<ForeignOrderPositionDivisionPositionLight>(ForeignOrderPositionDivisionPositionLight.Props);
            var vatRate = _vatRatesRepository.GetById(divisionData.OriginalPosition.VatRateId.Value);
            ForeignOrderPositionDivisionPositionLight lastLargestPos = null;

            foreach (var pos in positions)
            {
                pos.PositionValueNet = RoundToX(_priceCalculationService.Gross2Net(pos.PositionValueGross, vatRate.Value), 2);
                pos._Modified = true;
            }

            if (!divisionData.IsSummativeVat.Value)
            {
                lastLargestPos = positions
                    .Where(p => p.PositionValueGross >= divisionData.LargestPositionValue.Value)
                    .OrderBy(p => p.PositionValueGross)
                    .ThenBy(p => p.OrdinalNumber)
                    .LastOrDefault();
            }

            var posSumGross = positions.Sum(p => p.PositionValueGross);

            if (divisionData.OriginalPosition.PositionValueGross.Value == posSumGross && lastLargestPos != null && (lastLargestPos.PositionValueGross > divisionData.LargestPositionValue.Value || (lastLargestPos.PositionValueGross == divisionData.LargestPositionValue.Value && (lastLargestPos.OrdinalNumber > 1 || (lastLargestPos.PositionValueGross == divisionData.LargestPositionValue.Value && lastLargestPos.OrdinalNumber == 1 && divisionData.OriginalPosition.OrdinalNumber.Value >= divisionData.LargestPositionOrdinalNumber.Value)))))
            {
                // posSumGross now holds the net total; delta is the original net minus that total.
                posSumGross = positions.Sum(p => p.PositionValueNet);

                var delta = divisionData.OriginalPosition.PositionValueNet.Value - posSumGross;
                lastLargestPos.PositionValueNet += delta;
            }

            divisionData.ForeignOrderDivisionPositions.SetItems(positions, "PositionValueNet");
        }

        /// <summary>
        /// Appends one empty row at the end. AddNew runs first, so Count already includes the new
        /// row and becomes its ordinal; with two rows, the new one gets ordinal 3.
        /// </summary>
        private OperationResult ForeignOrderPositionDivisionAddOnePosition(ExecuteOperationArgs operationArgs, ForeignOrderPositionDivision split)
        {
            var newPos = split.ForeignOrderDivisionPositions.AddNew<ForeignOrderPositionDivisionPosition>();

            var posCount = split.ForeignOrderDivisionPositions.Count;
            newPos.OrdinalNumber.Value = posCount;
            newPos.Shortcut.Value = split.OriginalPosition.Shortcut.Value;
            newPos.Description.Value = split.OriginalPosition.Description.Value;
            // Zero amounts fail the 0.01 checks in validation until the user enters values.
            newPos.PositionValueGross.Value = decimal.Zero;
            newPos.PositionValueNet.Value = decimal.Zero;
            newPos.AdvanceInvoicesValueSumGross.Value = decimal.Zero;
            newPos.AdvanceInvoicesSettledValueSumGross.Value = decimal.Zero;

            return _metadataDTOFactory.GetResult(split, operationArgs);
        }

        private OperationResult ExecuteForeignOrderPositionDivisionAddPosition(ExecuteOperationArgs operationArgs)
        {
            var split = _metadataDTOFactory.Create<ForeignOrderPositionDivision>(operationArgs);

            // The count is set to the number of rows plus one before the row is added, so it
            // matches Count after AddOnePosition.
            split.NumberOfItemsAfterSplit.Value = split.ForeignOrderDivisionPositions.Count + 1;

            return ForeignOrderPositionDivisionAddOnePosition(operationArgs, split);
        }

        private OperationResult ExecuteForeignOrderPositionDivisionDeletePosition(ExecuteOperationArgs operationArgs)
        {
            // Indexes are sorted in descending order, so deleting a higher row first does not
            // shift the lower rows still to be deleted.
            var selectedIndexes = operationArgs.GetParam<IEnumerable<int>>("SelectedItems")
                .OrderByDescending(x => x).ToList();

            var divisionData = _metadataDTOFactory.Create<ForeignOrderPositionDivision>(operationArgs);

            // If every row is selected, the smallest index (last in descending order) is removed
            // from the list so that row stays. Selecting 0, 1 and 2 of three rows deletes rows 2
            // and 1 and keeps row 0.
            if (selectedIndexes.Count() == divisionData.ForeignOrderDivisionPositions.Count)
                selectedIndexes.RemoveAt(selectedIndexes.Count() - 1);

            foreach (var row in selectedIndexes)
                divisionData.ForeignOrderDivisionPositions.Delete(row);

            // The split count follows the actual number of rows.
            divisionData.NumberOfItemsAfterSplit.Value = divisionData.ForeignOrderDivisionPositions.Count;
                  
            // Rows before the lowest deleted index keep their ordinals, so only rows from there on
            // are renumbered. With four rows and rows 1 and 2 deleted, two rows remain and row 1
            // becomes ordinal 2.
            var indexMin = selectedIndexes.Count() > 0 ? selectedIndexes.Min() : -1;
            var maxIndex = divisionData.NumberOfItemsAfterSplit.Value - 1;
            for (int x = indexMin; x <= maxIndex; x++)
                divisionData.ForeignOrderDivisionPositions.Get<ForeignOrderPositionDivisionPosition>(x).OrdinalNumber.Value = x + 1;

            return _metadataDTOFactory.GetResult(divisionData, operationArgs);
        }

        /// <summary>
        /// Implementacja domyślnie zwracająca rezultat błędny przy nierealizowaniu operacji.
        /// </summary>
        /// <param name="operationArgs">Parametry operacji</param>
        /// <returns>Wynik niepowodzenia operacji.</returns>
        private OperationResult ExecuteOperationNotImplemented(ExecuteOperationArgs operationArgs)
        {
            // Shared by CanExecuteOperation and ExecuteOperation for unknown names; the message
            // carries the operation name and the data path.
            return new OperationResult(
                operationArgs: operationArgs,
                message: $"Operacja '{operationArgs.OperationName}' dla danych '{operationArgs.DataXPath}' nie jest zaimplementowana",
                messageSeverity: MessageSeverity.Error);
        }

        private void UpdateProgress(int currentPosition, int totalPositions)
        {
            // Shows the zero-based index of the row being created against the total, so the count
            // starts at 0 of n.
            _operationProgressService.Text = $"Trwa dzielenie pozycji zamówienia ({currentPosition} z {totalPositions})";
            _operationProgressService.Value = currentPosition;
        }

        private static void HideWaitCursor()
        {
            Invoke(() => Mouse.OverrideCursor = Cursors.Arrow);
        }

        private static void ShowWaitCursor()
        {
            Invoke(() => Mouse.OverrideCursor = Cursors.Wait);
        }

        /// <summary>
        /// Mouse.OverrideCursor must be set on the UI thread. The action runs directly when the
        /// caller already has dispatcher access and is otherwise marshalled synchronously; without
        /// a current Application, nothing happens.
        /// </summary>
        private static void Invoke(Action action)
        {
            if (Application.Current != null)
            {
                if (Application.Current.Dispatcher.CheckAccess())
                {
                    action.Invoke();
                    return;
                }

                Application.Current.Dispatcher.Invoke(action);
            }
        }
    }
}

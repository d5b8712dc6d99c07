/*
 * Reacts to value changes in a product's units of measure grid. On a unit or multiplier change it
 * blocks edits to units already used on documents, restoring the old value and showing a message,
 * and otherwise copies or spreads multipliers between rows that share a unit. On a unit or
 * default-flag change it also updates the product's custom measure unit from the row named by
 * EvidenceName or, under a work parameter, from the default row. Any exception during handling
 * becomes an error result carrying its message.
 */
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Handel.Interfaces.Repositories;
using PrilaDex.Handel.Interfaces.Repositories.WorkParameters;
using DataOperationNames = PrilaDex.Common.Metadata.API.DTO.Operations;
using OperationArgsKeys = PrilaDex.Common.Metadata.API.DTO.OperationConstants.Params;

namespace PrilaDex.Handel.ApplicationLayer.Products.Services
{
    public class UoMEventsDataOperationsService : IDataOperationsService
    {
        /// <summary>
        /// Rows are matched by this exact Name value, both to find the reference row in
        /// ChangeBasicMeasureUnit and when spreading multipliers.
        /// </summary>
        private const string EvidenceName = "Ewidencyjna";

        public static IList<string> DataXPaths => new[] { "Product".JoinWithRoot("UnitsOfMeasure") };

        private readonly IProductTradeDataRepository productTradeDataRepository;
        private readonly IPopupUIService popupUIService;
        private readonly IWorkParametersRepository workParametersRepository;
        private readonly IMetadataDTOFactory metadataDTOFactory;

        public UoMEventsDataOperationsService(IProductTradeDataRepository productTradeDataRepository, IPopupUIService popupUIService, IMetadataDTOFactory metadataDTOFactory, IWorkParametersRepository workParametersRepository)
        {
            this.productTradeDataRepository = productTradeDataRepository;
            this.popupUIService = popupUIService;
            this.workParametersRepository = workParametersRepository;
            this.metadataDTOFactory = metadataDTOFactory;
        }
        private OperationResult ExecuteOperationNotImplemented(ExecuteOperationArgs operationArgs)
        {
            return new OperationResult(operationArgs, $"Operacja '{operationArgs.OperationName}' dla danych '{operationArgs.DataXPath}' nie jest zaimplementowana", MessageSeverity.Error);
        }

        public OperationResult CanExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            if (operationArgs.OperationName == DataOperationNames.ValueChanged)
            {
                return new OperationResult(operationArgs, true);
            }
            return ExecuteOperationNotImplemented(operationArgs);
        }
        public OperationResult ExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            if (operationArgs.OperationName == DataOperationNames.ValueChanged)
            {
                return ExecuteValueChanged(operationArgs);
            }
            return ExecuteOperationNotImplemented(operationArgs);
        }

        /// <summary>
        /// The product is built from the operation arguments before the event is inspected, and
        /// without event parameters or a row matching the field path it is returned unchanged.
        /// </summary>
        private OperationResult ExecuteValueChanged(ExecuteOperationArgs operationArgs)
        {
            try
            {
                ExecuteEventOperationParams eventParams = null;
                if (((Dictionary<string, object>)operationArgs.OperationParams).ContainsKey(OperationArgsKeys.EventParams))
                {
                    eventParams = ((Dictionary<string, object>)operationArgs.OperationParams)[OperationArgsKeys.EventParams] as ExecuteEventOperationParams;
                }

                var product = metadataDTOFactory.Create<Product>(operationArgs);

                if (eventParams != null)
                {
                    var fieldPath = eventParams.FieldPath;
                    // uomCurrent is the edited row holding its new value, while uomList is a light
                    // copy of all rows used for matching and for writing multipliers back.
                    var uomCurrent = product.UnitsOfMeasure.GetRowByPath<UnitOfMeasure>(fieldPath);
                    var uomList = product.UnitsOfMeasure.GetItems<UnitOfMeasureLight>(UnitOfMeasureLight.Props).ToList();
                    if (uomCurrent != null)
                    {
                        if (uomCurrent.Unit.IsField(fieldPath, false) || uomCurrent.Multiplier.IsField(fieldPath, false))
                        {
                            var unit = uomCurrent.Unit.Value;
                            // For a unit change the reference check uses the unit from OldValue,
                            // and for a multiplier change it uses the row's current unit. Changing
                            // a row from kg to g therefore checks whether kg is used.
                            var currentUnit = uomCurrent.Unit.IsField(fieldPath, false) ?
                                eventParams.OldValue.ToString() :
                                unit;

                            // Blokada zmiany przelicznika lub jm ewidencyjnej, jako trochę wymuszone rozwiązanie jest
                            // walidacja na obu zdarzeniach konkretnie dla Ewidencyjnej
                            if (uomCurrent.Id.Value != 0 && productTradeDataRepository.IsProductUomReferencedInDocuments(product.Id.Value, currentUnit))
                            {
                                // Only rows with a non-zero Id are checked. The restore writes the
                                // old unit or old multiplier back, and the method returns
                                // immediately, so no multiplier copying or custom unit update
                                // follows.
                                popupUIService.ShowMessage("Towar w tej jednostce został już użyty na dokumentach. Zmiana jednostki lub przelicznika jest niemożliwa.", PossibleResults.Yes, MessageType.Information);
                                if (uomCurrent.Unit.IsField(fieldPath, false))
                                {
                                    uomCurrent.Unit.Value = currentUnit;
                                }
                                else if (uomCurrent.Multiplier.IsField(fieldPath, false) && eventParams.OldValue != null) 
                                {
                                    uomCurrent.Multiplier.Value = (double)eventParams.OldValue;
                                }
                                return metadataDTOFactory.GetResult(product, operationArgs);
                            }

                            if (uomCurrent.Unit.IsField(fieldPath, false))
                            {
                                // After a unit change, the first other row with the same new unit
                                // lends its multiplier, and the method returns without calling
                                // ChangeBasicMeasureUnit. With no such row, control reaches the
                                // custom unit update below.
                                var uomEvidence = uomList.FirstOrDefault(x => x.Name != uomCurrent.Name.Value && x.Unit == unit);
                                if (uomEvidence != null)
                                {
                                    uomCurrent.Multiplier.Value = uomEvidence.Multiplier;
                                    return metadataDTOFactory.GetResult(product, operationArgs);
                                }
                            }

                            if (!string.IsNullOrEmpty(unit) && uomCurrent.Multiplier.IsField(fieldPath, false))
                            {
                                // First throws when no row carries EvidenceName, and the catch
                                // below turns that into an error result.
                                var uomEvidence = uomList.First(x => x.Name == EvidenceName);
                                // Other rows with the same unit get the new multiplier unless this
                                // unit is the reference row's unit and the new multiplier is above
                                // 1. For example, setting 12 on a kg row when the reference row is
                                // in kg leaves the other rows alone, while 0.5 is copied to them.
                                if (unit != uomEvidence.Unit || !(Convert.ToDouble(eventParams.NewValue) > 1))
                                {
                                    foreach (var item in uomList.Where(x => x.Name != uomCurrent.Name.Value && x.Unit == unit))
                                    {
                                        item.Multiplier = (double)eventParams.NewValue;
                                        item._Modified = true;
                                    }
                                }
                                // The light rows are written back even when nothing changed, and
                                // the method returns, so a multiplier change never reaches the
                                // custom unit update.
                                product.UnitsOfMeasure.SetItems(uomList, UnitOfMeasureLight.Props);
                                return metadataDTOFactory.GetResult(product, operationArgs);

                            }
                        }

                        if (uomCurrent.Unit.IsField(fieldPath, false) || uomCurrent.IsDefault.IsField(fieldPath, false))
                        {
                            ChangeBasicMeasureUnit(product);
                        }
                    }
                }
                return metadataDTOFactory.GetResult(product, operationArgs);
            }
            catch (Exception ex)
            {
                return new OperationResult(operationArgs, ex.Message, MessageSeverity.Error);
            }
        }

        /// <summary>
        /// Picks the unit for CustomMeasureUnit from the reference row named EvidenceName, replaced
        /// by the IsDefault row when DefaultTiterOfQuantity returns true. If the chosen row is
        /// missing or has an empty name or unit, CustomMeasureUnit is left as it was.
        /// </summary>
        private void ChangeBasicMeasureUnit(Product product)
        {
            var evidenceUoM = product.UnitsOfMeasure
                                .GetItems<UnitOfMeasure>()
                                .FirstOrDefault(x => x.Name.Value == EvidenceName);

            var nameBasic = evidenceUoM?.Name.Value;
            var unitBasic = evidenceUoM?.Unit.Value;

            if (workParametersRepository.DefaultTiterOfQuantity())
            {
                var defaultUoM = product.UnitsOfMeasure
                               .GetItems<UnitOfMeasure>()
                               .FirstOrDefault(x => x.IsDefault.Value);
                nameBasic = defaultUoM?.Name.Value;
                unitBasic = defaultUoM?.Unit.Value;
            }

            if (!string.IsNullOrEmpty(nameBasic) && !string.IsNullOrEmpty(unitBasic))
            {
                product.CustomMeasureUnit.Value = unitBasic;
            }
        }

        /// <summary>
        /// CRUD names return null, and any other name is looked up in the list that holds only
        /// ValueChanged.
        /// </summary>
        public DataOperation GetOperation(string dataXPath, string operationName)
        {
            if (Common.Metadata.API.Enums.CRUDOperations.IsCRUD(operationName))
            {
                return null;
            }
            return GetOperations(dataXPath).GetOperationByName(operationName);
        }

        public IList<DataOperation> GetOperations(string dataXPath)
        {
            return new[]
                {
                    new DataOperation(dataXPath, DataOperationNames.ValueChanged),
                };
        }
    }
}

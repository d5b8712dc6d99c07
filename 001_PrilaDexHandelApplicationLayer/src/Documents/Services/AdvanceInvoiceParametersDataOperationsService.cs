/*
 * Handles the data operations for the advance invoice parameters form at the
 * AdvanceInvoiceParameters path. It reports which operation names are supported, dispatches them,
 * and recalculates the linked amounts. ValueChanged keeps the declared amount and the order
 * percent in step against the unsettled amount, then refreshes the advance and remaining amounts
 * for the selected payment split. Validation re-reads the data as AdvanceInvoiceParametersBase,
 * runs its validation and adds two range checks. BeforeUserSettingsApplication may override a
 * saved setting. Every DTO is built from the operation args by the injected factory and turned
 * back into a result by it.
 */
using System;
using System.Collections.Generic;

using PrilaDex.Common.Metadata.API;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Repositories.WorkParameters;


namespace PrilaDex.Handel.ApplicationLayer.Documents.Services
{
    public class AdvanceInvoiceParametersDataOperationsService : IDataOperationsService
    {
        /// <summary>
        /// The only field, so the service keeps no per-call state; the factory both builds DTOs
        /// from operation args and converts them back into results.
        /// </summary>
        private readonly IMetadataDTOFactory metadataDTOFactory;

        public AdvanceInvoiceParametersDataOperationsService(IMetadataDTOFactory metadataDTOFactory)
        {
            this.metadataDTOFactory = metadataDTOFactory;
        }

        public OperationResult CanExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            var operation = operationArgs.OperationName;
            // These four names must stay in step with ExecuteOperation and GetOperations; any
            // other name gets the not-implemented error result rather than a plain false.
            switch (operation)
            {
                case "BeforeUserSettingsApplication":
                case "ValueChanged":
                case "Validation":
                case "Update":
                    return new OperationResult(operationArgs, true);
            }
            return ExecuteOperationNotImplemented(operationArgs);
        }

        public OperationResult ExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            var operation = operationArgs.OperationName;
            switch (operation)
            {
                case "BeforeUserSettingsApplication":
                    return ExecuteBeforeUserSettingsApplication(operationArgs);
                case "ValueChanged":
                    return ExecuteValueChanged(operationArgs);
                case "Validation":
                    return Validation(operationArgs);
                case "Update":
                    // Update reports success and leaves the data unchanged.
                    return new OperationResult(operationArgs);
            }
            return ExecuteOperationNotImplemented(operationArgs);
        }

        public DataOperation GetOperation(string dataXPath, string operationName)
        {
            // Searches the list that GetOperations builds for this path, so only the four names
            // declared there can be found.
            return GetOperations(dataXPath).GetOperationByName(operationName);
        }

        public IList<DataOperation> GetOperations(string dataXPath)
        {
            // A new list is built on each call; only Update is a UIDataOperationExt carrying a
            // display label, while the others pass null.
            return new List<DataOperation>()
            {
                new DataOperation(dataXPath, "BeforeUserSettingsApplication", null),
                new DataOperation(dataXPath, "ValueChanged", null),
                new DataOperation(dataXPath, "Validation", null),
                new UIDataOperationExt(dataXPath, "Update", "Utwórz")
            };
        }

        public static IList<string> DataXPaths
        {
            get
            {
                // A new array is returned on each read, holding the single root-joined path this
                // service is registered for.
                return new string[]
                {
                    XPathExtensions.JoinWithRoot("AdvanceInvoiceParameters")
                };
            }
        }

        private OperationResult Validation(ExecuteOperationArgs operationArgs)
        {
            // Replace rewrites every occurrence of the text in the serialized data, not only the
            // root element, so the data can be parsed as the base type under its own path.
            var args = new ExecuteOperationArgs(XPathExtensions.JoinWithRoot("AdvanceInvoiceParametersBase"),
                operationArgs.OperationName,
                operationArgs.Data.ToString().Replace("AdvanceInvoiceParameters", "AdvanceInvoiceParametersBase"));
            var advanceInvoiceParametersBase = this.metadataDTOFactory.Create<AdvanceInvoiceParametersBase>(args);
            advanceInvoiceParametersBase.Validate();
            // At most one extra error is added, because the percent check runs only when the
            // amount is positive; for example, amount 0 with percent 150 reports only the amount
            // error.
            if (advanceInvoiceParametersBase.AdvanceInvoiceAmount.Value <= 0)
            {
                advanceInvoiceParametersBase.AdvanceInvoiceAmount.AddError("Wysokość zaliczki musi być większa od zera.");
            }
            else if (advanceInvoiceParametersBase.OrderValuePercent.Value > 100)
            {
                advanceInvoiceParametersBase.OrderValuePercent.AddError("Procent wartości zamówienia nie może być większy niż 100.");
            }
            // The result is built against the incoming operationArgs, not the rewritten ones.
            return metadataDTOFactory.GetResult(advanceInvoiceParametersBase, operationArgs);
        }

        private OperationResult ExecuteValueChanged(ExecuteOperationArgs operationArgs)
        {
            try
            {
                var advanceInvoiceParameters = this.metadataDTOFactory.Create<AdvanceInvoiceParameters>(operationArgs);
                // Without EventParams nothing is recalculated and a plain result is returned, so
                // the created DTO is not sent back.
                if (operationArgs.OperationParams.ContainsKey("EventParams"))
                {
                    // If the parameter is not an ExecuteEventOperationParams, eventParams is null
                    // and reading FieldPath throws, which the catch below turns into an error
                    // result.
                    var eventParams = operationArgs.OperationParams["EventParams"] as ExecuteEventOperationParams;
                    if (advanceInvoiceParameters.DeclaredAmount.IsField(eventParams.FieldPath))
                    {
                        // For example, declared 250 against unsettled 1000 gives 25; a zero
                        // unsettled amount yields 0 instead of dividing by zero. The percent is
                        // not rounded here.
                        advanceInvoiceParameters.OrderValuePercent.Value = advanceInvoiceParameters.UnsettledAmount.Value == 0
                            ? 0
                            : 100 * advanceInvoiceParameters.DeclaredAmount.Value / advanceInvoiceParameters.UnsettledAmount.Value;
                        RefreshAdvanceInvoiceAmount(advanceInvoiceParameters);
                    }
                    else if (advanceInvoiceParameters.OrderValuePercent.IsField(eventParams.FieldPath))
                    {
                        // Rounds to two places with midpoints away from zero; for example, 50
                        // percent of 0.01 is 0.005, which becomes 0.01 rather than 0.00.
                        advanceInvoiceParameters.DeclaredAmount.Value = decimal.Round(
                            advanceInvoiceParameters.OrderValuePercent.Value / 100 * advanceInvoiceParameters.UnsettledAmount.Value, 2, MidpointRounding.AwayFromZero);
                        RefreshAdvanceInvoiceAmount(advanceInvoiceParameters);
                    }
                    else if (advanceInvoiceParameters.AdvanceInvoicePaymentAmount.IsField(eventParams.FieldPath))
                    {
                        // Any split other than DeclaredAmount clears the declared amount and
                        // percentage, so stale values never feed a later switch back to
                        // DeclaredAmount.
                        if (advanceInvoiceParameters.AdvanceInvoicePaymentAmount.Value != (int)AdvanceInvoicePaymentAmount.DeclaredAmount)
                        {
                            ResetDeclaredValues(advanceInvoiceParameters);
                        }
                        RefreshAdvanceInvoiceAmount(advanceInvoiceParameters);
                    }
                    return metadataDTOFactory.GetResult(advanceInvoiceParameters, operationArgs);
                }
                return new OperationResult(operationArgs);
            }
            catch (Exception ex)
            {
                // Any exception from building or recalculating becomes an error result carrying
                // its message instead of propagating.
                return new OperationResult(operationArgs, ex.Message, MessageSeverity.Error);
            }
        }

        private OperationResult ExecuteBeforeUserSettingsApplication(ExecuteOperationArgs operationArgs)
        {
            try
            {
                var advanceInvoiceParameters = this.metadataDTOFactory.Create<AdvanceInvoiceParameters>(operationArgs);
                // Only when there is no positive unsettled amount is the saved user setting for
                // the payment split forced to DeclaredAmount.
                if (advanceInvoiceParameters.UnsettledAmount.Value <= 0)
                {
                    // If either parameter is null, no setting is changed and the DTO is returned
                    // as built.
                    var selectedSettings = operationArgs.GetParam<List<SettingDescriptor>>("SelectedItems");
                    var userSettings = operationArgs.GetParam<FormUserSettings>("UserSettings");
                    if (userSettings != null && selectedSettings != null)
                    {
                        foreach (var setting in selectedSettings)
                        {
                            // Each selected entry with this name has its setting updated by its
                            // own Key, so several matching entries are all forced.
                            if (setting.Name == "AdvanceInvoicePaymentBreakdown")
                            {
                                userSettings.UpdateProperty(setting.Key, (int)AdvanceInvoicePaymentAmount.DeclaredAmount);
                            }
                        }
                    }
                }
                // The DTO itself is not modified here; the only change goes into the userSettings
                // object.
                return metadataDTOFactory.GetResult(advanceInvoiceParameters, operationArgs);
            }
            catch (Exception ex)
            {
                return new OperationResult(operationArgs, ex.Message, MessageSeverity.Error);
            }
        }

        /// <summary>
        /// Split values other than UnsettledAmount and DeclaredAmount leave the advance and remaining
        /// amounts untouched.
        /// </summary>
        private void RefreshAdvanceInvoiceAmount(AdvanceInvoiceParameters doc)
        {
            // Called after each ValueChanged branch, so the advance and remaining amounts follow
            // the latest declared amount or split.
            switch ((AdvanceInvoicePaymentAmount)doc.AdvanceInvoicePaymentAmount.Value)
            {
                case AdvanceInvoicePaymentAmount.UnsettledAmount:
                    SetAdvanceInvoiceAmount(doc.UnsettledAmount.Value, doc);
                    break;
                case AdvanceInvoicePaymentAmount.DeclaredAmount:
                    SetAdvanceInvoiceAmount(doc.DeclaredAmount.Value, doc);
                    break;
            }
        }

        private void SetAdvanceInvoiceAmount(decimal value, AdvanceInvoiceParameters doc)
        {
            doc.AdvanceInvoiceAmount.Value = value;
            // For example, unsettled 1000 and value 250 give advance 250 and remaining 750; under
            // the UnsettledAmount split the remaining amount becomes 0.
            doc.RemainingAmount.Value = doc.UnsettledAmount.Value - value;
        }

        private void ResetDeclaredValues(AdvanceInvoiceParameters doc)
        {
            // Both are zeroed together so the amount and the percent stay consistent with each
            // other, as ValueChanged derives each from the other.
            doc.DeclaredAmount.Value = 0;
            doc.OrderValuePercent.Value = 0;
        }

        private OperationResult ExecuteOperationNotImplemented(ExecuteOperationArgs operationArgs)
        {
            // Returns an error-severity result naming the unsupported operation;
            // CanExecuteOperation and ExecuteOperation both fall back to it.
            return new OperationResult(operationArgs, $"Operacja '{operationArgs.OperationName}' nie jest zaimplementowana", MessageSeverity.Error);
        }
    }
}

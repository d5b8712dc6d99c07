/*
 * Handles the UI data operations of the advance invoice correction parameters form at the root
 * node: after-load, value-changed, validation and update. Each handler builds a typed
 * AdvanceInvoiceCorrectionParameters DTO from the operation arguments through the metadata DTO
 * factory, changes fields on it and hands it back through GetResult. Value changes keep the
 * declared amount and the declared percent of the correction maximum in step, then recompute the
 * correction and remaining amounts. Validation adds a rule that the declared amount may not fall
 * below the correction minimum. The names accepted by CanExecuteOperation, dispatched by
 * ExecuteOperation and listed by GetOperations are the same four, so a new operation has to be
 * added in all three places.
 */
using System;
using System.Collections.Generic;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Handel.Interfaces.Metadata.DTO;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services

{
    public class AdvanceInvoiceCorrectionParametersDataOperationsService : IDataOperationsService
    {
        private readonly IMetadataDTOFactory metadataDTOFactory;

        public AdvanceInvoiceCorrectionParametersDataOperationsService( IMetadataDTOFactory metadataDTOFactory )
        {
            this.metadataDTOFactory = metadataDTOFactory;
        }

        /// <summary>
        /// Accepts the four handled names; any other name gets a critical "not implemented" result
        /// rather than a plain refusal.
        /// </summary>
        public OperationResult CanExecuteOperation( ExecuteOperationArgs operationArgs )
        {
            switch ( operationArgs.OperationName )
            {
                case UIDataOperation.AfterLoad:
                case UIDataOperation.ValueChanged:
                case UIDataOperation.Validation:
                case UIDataOperation.Update:
                    return new OperationResult( operationArgs, true );
                default:
                    return ExecuteOperationNotImplemented( operationArgs );
            }
        }

        public OperationResult ExecuteOperation( ExecuteOperationArgs operationArgs )
        {
            switch ( operationArgs.OperationName )
            {
                case UIDataOperation.AfterLoad:
                    return ExecuteAfterLoad( operationArgs );
                case UIDataOperation.ValueChanged:
                    return ExecuteValueChanged( operationArgs );
                case UIDataOperation.Validation:
                    return Validation( operationArgs );
                case UIDataOperation.Update:
                    // Update makes no change to the data here and returns an empty result for the
                    // same arguments.
                    return new OperationResult( operationArgs );
                default:
                    return ExecuteOperationNotImplemented( operationArgs );
            }
        }

        public DataOperation GetOperation( string dataXPath, string operationName )
        {
            // Rebuilds the whole list on every call so that the returned operation is bound to the
            // given dataXPath.
            return GetOperations( dataXPath ).GetOperationByName( operationName );
        }

        public IList<DataOperation> GetOperations( string dataXPath )
        {
            return new List<DataOperation>
            {
                new DataOperation( dataXPath, UIDataOperation.AfterLoad ),
                new DataOperation( dataXPath, UIDataOperation.ValueChanged ),
                new DataOperation( dataXPath, UIDataOperation.Validation ),
                new UIDataOperationExt( dataXPath, UIDataOperation.Update, "Utwórz" )
            };
        }

        /// <summary>
        /// The single root path this service serves; each read returns a new array.
        /// </summary>
        public static IList<string> DataXPaths => new[]
        {
            XPathExtensions.JoinWithRoot( new object[] { "AdvanceInvoiceCorrectionParameters" } )
        };

        private OperationResult ExecuteAfterLoad( ExecuteOperationArgs operationArgs )
        {
            AdvanceInvoiceCorrectionParameters parameters = metadataDTOFactory.Create<AdvanceInvoiceCorrectionParameters>( operationArgs, true );

            // With a positive minimum correction amount, PaymentBreakdown is set to 4 on load,
            // while a zero or negative minimum leaves the loaded value alone.
            if ( parameters.CorrectionMinimumAmount.Value > 0 )
            {
                parameters.PaymentBreakdown.Value = 4;
            }

            return metadataDTOFactory.GetResult( parameters, operationArgs );
        }

        private OperationResult Validation( ExecuteOperationArgs operationArgs )
        {
            AdvanceInvoiceCorrectionParameters parameters = metadataDTOFactory.Create<AdvanceInvoiceCorrectionParameters>( operationArgs, true );

            // The DTO's own checks run first, and the minimum rule below adds its error next to
            // theirs.
            parameters.Validate();

            // Example: a declared 300 against a minimum of 500 puts an error on DeclaredAmount,
            // while an equal value passes.
            if ( parameters.DeclaredAmount.Value < parameters.CorrectionMinimumAmount.Value )
            {
                parameters.DeclaredAmount.AddError( "Wartość korekty nie może być mniejsza niż kwota rozliczona sprzedażą." );
            }

            return metadataDTOFactory.GetResult( parameters, operationArgs );
        }

        private OperationResult ExecuteValueChanged( ExecuteOperationArgs operationArgs )
        {
            try
            {
                var parameters = metadataDTOFactory.Create<AdvanceInvoiceCorrectionParameters>( operationArgs, true );

                // Without EventParams nothing is recalculated and an empty result is returned, so
                // no field values go back to the client.
                if ( operationArgs.OperationParams.ContainsKey( "EventParams" ) )
                {
                    var eventParams = operationArgs.OperationParams[ "EventParams" ] as ExecuteEventOperationParams;
                    // Only edits of DeclaredAmount or DeclaredPercent trigger a recalculation, and
                    // any other field comes back unchanged through GetResult.
                    if ( parameters.DeclaredAmount.IsField( eventParams.FieldPath, false ) )
                    {
                        // The percent is left unrounded, and a zero maximum yields 0 instead of
                        // dividing by zero; for example, a declared 250 against a maximum of 1000
                        // gives 25.
                        parameters.DeclaredPercent.Value = parameters.CorrectionMaximumAmount.Value == 0 ? 0 : 100 * parameters.DeclaredAmount.Value / parameters.CorrectionMaximumAmount.Value;
                        SetAmounts( parameters.DeclaredAmount.Value, parameters );
                    }
                    else if ( parameters.DeclaredPercent.IsField( eventParams.FieldPath, false ) )
                    {
                        // This is the reverse direction, rounded to two decimals with midpoints
                        // away from zero: 12.3445 % of 1000 is 123.445, which becomes 123.45.
                        parameters.DeclaredAmount.Value = Math.Round( parameters.DeclaredPercent.Value / 100 * parameters.CorrectionMaximumAmount.Value, 2, MidpointRounding.AwayFromZero );
                        SetAmounts( parameters.DeclaredAmount.Value, parameters );
                    }

                    return metadataDTOFactory.GetResult( parameters, operationArgs );
                }
                else
                {
                    return new OperationResult( operationArgs );
                }
            }
            catch ( Exception ex )
            {
                return new OperationResult( operationArgs, ex.Message, MessageSeverity.Critical );
            }
        }

        /// <summary>
        /// The correction amount is the declared value minus the maximum, so it is zero or negative
        /// while the declared value does not exceed the maximum. Example: maximum 1000 and declared
        /// 800 give a correction of −200, and with an order gross of 5000 and advance invoices of
        /// 3000 the remaining amount is 5000 − 3000 − (−200) = 2200.
        /// </summary>
        private void SetAmounts( decimal value, AdvanceInvoiceCorrectionParameters parameters )
        {
            parameters.CorrectionAmount.Value = value - parameters.CorrectionMaximumAmount.Value;
            parameters.RemainingAmount.Value = parameters.ForeignOrderValueGross.Value - parameters.ForeignOrderAdvanceInvoicesTotal.Value - parameters.CorrectionAmount.Value;
        }

        private OperationResult ExecuteOperationNotImplemented( ExecuteOperationArgs operationArgs )
        {
            return new OperationResult( operationArgs, $"Operacja '{operationArgs.OperationName}' nie jest zaimplementowana", MessageSeverity.Critical );
        }
    }
}

/*
 * Validates an advance invoice settlement document at its root node, and Validation is the only
 * operation offered. It runs only when the caller marks the document as edited through the
 * IsEdited parameter. Settlement amounts are checked against several limits. Errors are added for
 * amounts that exceed the amount to settle or are negative, while amounts above the sale value get
 * only a warning. Findings are attached to the DTO's fields, and the DTO is returned through the
 * metadata factory.
 */
using System.Collections.Generic;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Handel.Interfaces.Metadata.DTO;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services
{
    public class AdvanceInvoiceSettlementDataOperationsService : IDataOperationsService
    {
        private readonly IMetadataDTOFactory metadataDTOFactory;
        public AdvanceInvoiceSettlementDataOperationsService( IMetadataDTOFactory metadataDTOFactory )
        {
            this.metadataDTOFactory = metadataDTOFactory;
        }
        public OperationResult CanExecuteOperation( ExecuteOperationArgs operationArgs )
        {
            switch ( operationArgs.OperationName )
            {
                case UIDataOperation.Validation:
                    // A null OperationParams falls back to false through ??, which reports
                    // validation as not executable; a value that is present has to be a bool, or
                    // the cast throws.
                    bool isEdited = ( bool )( operationArgs.OperationParams?[ "IsEdited" ] ?? false );
                    return new OperationResult( operationArgs, isEdited );
                default:
                    return ExecuteOperationNotImplemented( operationArgs );
            }
        }

        public OperationResult ExecuteOperation( ExecuteOperationArgs operationArgs )
        {
            switch ( operationArgs.OperationName )
            {
                case UIDataOperation.Validation:
                    return ExecuteValidation( operationArgs );
                default:
                    return ExecuteOperationNotImplemented( operationArgs );
            }
        }
        private OperationResult ExecuteValidation( ExecuteOperationArgs operationArgs )
        {
            AdvanceInvoiceSettlement advanceInvoiceSettlement = metadataDTOFactory.Create<AdvanceInvoiceSettlement>( operationArgs, true );
            for ( int i = 0; i < advanceInvoiceSettlement.AdvancePositions.Count; i++ )
            {
                AdvanceInvoiceSettlementPosition position = advanceInvoiceSettlement.AdvancePositions.Get<AdvanceInvoiceSettlementPosition>( i );
                // Positions already settled are skipped entirely.
                if ( !position.IsSettled.Value )
                {
                    // Example: with 500 to settle, an amount of 600 gets an error and so does −10;
                    // with a sale value gross of 400, an amount of 450 gets a warning, which is
                    // added alongside those errors.
                    if ( position.SettlementAmount.Value > position.ForSettlementAmount.Value )
                    {
                        position.SettlementAmount.AddError( "Kwota rozliczenia nie może być większa od kwoty do rozliczenia." );
                    }
                    if ( position.SettlementAmount.Value < 0 )
                    {
                        position.SettlementAmount.AddError( "Kwota rozliczenia nie może być ujemna." );
                    }
                    if ( position.SalePositionValueGross.Value < position.SettlementAmount.Value )
                    {
                        position.SettlementAmount.AddWarning( "Kwota rozliczenia nie może być większa niż wartość sprzedaży." );
                    }
                }
            }
            // The same limits are applied to the document totals: a negative total is an error,
            // while a total above the document's gross value only gets a warning.
            if ( advanceInvoiceSettlement.SettlementAmount.Value < 0 )
            {
                advanceInvoiceSettlement.SettlementAmount.AddError( "Wartość rozliczenia nie może być ujemna." );
            }
            if ( advanceInvoiceSettlement.ValueGross.Value < advanceInvoiceSettlement.SettlementAmount.Value )
            {
                advanceInvoiceSettlement.SettlementAmount.AddWarning( "Wartość rozliczenia jest większa od wartości sprzedaży." );
            }

            return metadataDTOFactory.GetResult( advanceInvoiceSettlement, operationArgs );
        }

        private OperationResult ExecuteOperationNotImplemented( ExecuteOperationArgs operationArgs )
        {
            return new OperationResult( operationArgs, $"Operacja '{operationArgs.OperationName}' nie jest zaimplementowana", MessageSeverity.Critical );
        }
        public DataOperation GetOperation( string dataXPath, string operationName )
        {
            return GetOperations( dataXPath ).GetOperationByName( operationName );
        }

        public IList<DataOperation> GetOperations( string dataXPath )
        {
            return new List<DataOperation>
            {
                new DataOperation( dataXPath, UIDataOperation.Validation )
            };
        }

        public static IList<string> DataXPaths => new[]
        {
            XPathExtensions.JoinWithRoot( new object[] { "AdvanceInvoiceSettlement" } )
        };
    }
}

/*
 * Handles operations on the advance positions grid of an advance invoice settlement. The two named
 * operations for total settlement and clearing are passed whole to
 * IAdvanceInvoiceSettlementService. Value changes on a row's settlement amount are recalculated
 * here. Editing a set row spreads its amount over the set's element rows in proportion to what
 * each has to settle, and editing an element row re-sums its parent set row. After either case the
 * document's settlement and remaining totals are rebuilt from every row that is not a set element.
 * Rows are read as light items, changed, flagged _Modified and written back into the grid through
 * SetItems or SetItem.
 */
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Services.Documents;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services
{
    public class AdvanceInvoiceSettlementAdvancePositionsDataOperationsService : IDataOperationsService
    {
        private readonly IMetadataDTOFactory metadataDTOFactory;
        private readonly IAdvanceInvoiceSettlementService advanceInvoiceSettlementService;
        public AdvanceInvoiceSettlementAdvancePositionsDataOperationsService( IMetadataDTOFactory metadataDTOFactory, IAdvanceInvoiceSettlementService advanceInvoiceSettlementService )
        {
            this.metadataDTOFactory = metadataDTOFactory;
            this.advanceInvoiceSettlementService = advanceInvoiceSettlementService;
        }
        /// <summary>
        /// Only the two settlement commands and ValueChanged are executable, and every other name
        /// gets the critical "not implemented" result.
        /// </summary>
        public OperationResult CanExecuteOperation( ExecuteOperationArgs operationArgs )
        {
            switch ( operationArgs.OperationName )
            {
                case "AdvanceInvoiceTotalSettlement":
                case "AdvanceInvoiceClearSettlement":
                case UIDataOperation.ValueChanged:
                    return new OperationResult( operationArgs, true );
                default:
                    return ExecuteOperationNotImplemented( operationArgs );
            }
        }

        public OperationResult ExecuteOperation( ExecuteOperationArgs operationArgs )
        {
            switch ( operationArgs.OperationName )
            {
                case "AdvanceInvoiceTotalSettlement":
                    return ExecuteAdvanceInvoiceTotalSettlement( operationArgs );
                case "AdvanceInvoiceClearSettlement":
                    return ExecuteAdvanceInvoiceClearSettlement( operationArgs );
                case UIDataOperation.ValueChanged:
                    return ExecuteValueChanged( operationArgs );
                default:
                    return ExecuteOperationNotImplemented( operationArgs );
            }
        }
        private OperationResult ExecuteValueChanged( ExecuteOperationArgs operationArgs )
        {
            // The event's FieldPath identifies both the edited grid row and the edited field
            // within it.
            ExecuteEventOperationParams eventParams = operationArgs.OperationParams[ "EventParams" ] as ExecuteEventOperationParams;
            AdvanceInvoiceSettlement advanceInvoiceSettlement = metadataDTOFactory.Create<AdvanceInvoiceSettlement>( operationArgs, true );
            AdvanceInvoiceSettlementPosition position = advanceInvoiceSettlement.AdvancePositions.GetRowByPath<AdvanceInvoiceSettlementPosition>( eventParams.FieldPath );
            // If no row matches the path, or the edited field is not SettlementAmount, the DTO is
            // returned without any recalculation.
            if ( ( position != null ) && ( position.SettlementAmount.IsField( eventParams.FieldPath, true ) ) )
            {
                position.RemainingAmount.Value = position.ForSettlementAmount.Value - position.SettlementAmount.Value;
                // Light copies of all rows are taken after the edited row's remaining amount is
                // set, so they already reflect the new values; changes to these copies reach the
                // grid only through SetItems or SetItem.
                IList<AdvanceInvoiceSettlementPositionLight> allPositions = advanceInvoiceSettlement.AdvancePositions.GetItems<AdvanceInvoiceSettlementPositionLight>( AdvanceInvoiceSettlementPositionLight.Props );
                // A set row's elements are the rows whose ParentId equals its SalePositionNodeId
                // and that share its DkzId.
                if ( position.IsSet.Value )
                {
                    IEnumerable<AdvanceInvoiceSettlementPositionLight> pos = allPositions.Where( a => ( a.ParentId == position.SalePositionNodeId.Value ) && ( a.DkzId == position.DkzId.Value ) );
                    foreach ( AdvanceInvoiceSettlementPositionLight light in pos )
                    {
                        // Each element gets its share of the set's amount. Example: a set with
                        // 1000 to settle and 600 settled gives an element with 250 to settle 250 ×
                        // 600 / 1000 = 150, leaving 100. When the set has nothing to settle, the
                        // elements stay unchanged.
                        if ( position.ForSettlementAmount.Value != 0 )
                        {
                            light.SettlementAmount = System.Math.Round( ( light.ForSettlementAmount * position.SettlementAmount.Value ) / position.ForSettlementAmount.Value, 2, System.MidpointRounding.AwayFromZero );
                            light.RemainingAmount = light.ForSettlementAmount - light.SettlementAmount;
                            light._Modified = true;
                        }
                    }
                    // Writes back only the elements of this set, with the _Modified flag raised on
                    // each.
                    advanceInvoiceSettlement.AdvancePositions.SetItems( pos.ToList(), AdvanceInvoiceSettlementPositionLight.Props );
                }
                else if ( position.IsElementOfSet.Value )
                {
                    // The parent is the row whose SalePositionNodeId equals this row's ParentId,
                    // with the same DkzId; First throws when no such row exists.
                    AdvanceInvoiceSettlementPositionLight pos = allPositions.Where( a => ( a.SalePositionNodeId == position.ParentId.Value ) && ( a.DkzId == position.DkzId.Value ) )
                        .First();
                    IEnumerable<AdvanceInvoiceSettlementPositionLight> elemOfSet = allPositions.Where( a => ( a.ParentId == position.ParentId.Value ) && ( a.DkzId == position.DkzId.Value ) );
                    // The sum covers every sibling, the edited row included with its new amount;
                    // elements of 100 and 150 give the parent 250.
                    pos.SettlementAmount = elemOfSet.Sum( a => a.SettlementAmount );
                    pos.RemainingAmount = pos.ForSettlementAmount - pos.SettlementAmount;
                    pos._Modified = true;
                    advanceInvoiceSettlement.AdvancePositions.SetItem( pos, AdvanceInvoiceSettlementPositionLight.Props );
                }
                // Set element rows are left out because their parent set row already carries their
                // sum, which keeps them from being counted twice.
                advanceInvoiceSettlement.SettlementAmount.Value = allPositions.Where( a => !a.IsElementOfSet ).Sum( a => a.SettlementAmount );
                advanceInvoiceSettlement.RemainingAmount.Value = allPositions.Where( a => !a.IsElementOfSet ).Sum( a => a.RemainingAmount );
            }
            return metadataDTOFactory.GetResult( advanceInvoiceSettlement, operationArgs );
        }
        private OperationResult ExecuteAdvanceInvoiceTotalSettlement( ExecuteOperationArgs operationArgs )
        {
            AdvanceInvoiceSettlement advanceInvoiceSettlement = metadataDTOFactory.Create<AdvanceInvoiceSettlement>( operationArgs, true );
            // The result is built from the same DTO object after the service call.
            advanceInvoiceSettlementService.TotalSettlement( advanceInvoiceSettlement );
            return metadataDTOFactory.GetResult( advanceInvoiceSettlement, operationArgs );
        }
        private OperationResult ExecuteAdvanceInvoiceClearSettlement( ExecuteOperationArgs operationArgs )
        {
            AdvanceInvoiceSettlement advanceInvoiceSettlement = metadataDTOFactory.Create<AdvanceInvoiceSettlement>( operationArgs, true );
            advanceInvoiceSettlementService.ClearSettlement( advanceInvoiceSettlement );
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
                new DataOperation( dataXPath, UIDataOperation.ValueChanged ),
                new DataOperation( dataXPath, "AdvanceInvoiceTotalSettlement"),
                new DataOperation( dataXPath, "AdvanceInvoiceClearSettlement")
            };
        }

        /// <summary>
        /// Binds the service to the AdvancePositions collection under the settlement root.
        /// </summary>
        public static IList<string> DataXPaths => new[]
        {
            XPathExtensions.JoinWithRoot( new object[] { "AdvanceInvoiceSettlement", "AdvancePositions" } ),
        };
    }
}

/*
 * Builds and applies requests that move or resize the advance invoice positions tied to foreign
 * order positions. Either CreateRequest overload collects the changed light positions, copies them
 * into DTOs and loads each referenced advance invoice as a SaleDocument keyed by its id.
 * CheckAdvanceInvoiceDivision and UpdateAdvanceInvoiceDivision then run the same in-memory edit of
 * those loaded documents, which passes only if each document's net, VAT and gross totals stay as
 * they were. The update path also saves every document, and the request object carries all state
 * shared between these steps.
 */
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Services.Documents;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Common.Metadata.API.DTO;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons
{
    public class ForeignOrderPositionDivisionService : IForeignOrderPositionDivisionService
    {
        private readonly IMetadataDTOFactory _metadataDTOFactory;
        private readonly IVatCalculationService _vatCalculationService;

        public ForeignOrderPositionDivisionService(IMetadataDTOFactory metadataDTOFactory,
            IVatCalculationService vatCalculationService)
        {
            _metadataDTOFactory = metadataDTOFactory;
            _vatCalculationService = vatCalculationService;
        }

        /// <summary>
        /// The same filtered sequence feeds both the DTO list and the set of documents to load.
        /// </summary>
        private ForeignOrderPositionDivisionRequest CreateRequestBODY(IEnumerable<AdvanceInvoiceDivisionPositionLight> advanceInvoiceDivisionPositions, ExecuteOperationArgs operationArgs)
        {
            var request = new ForeignOrderPositionDivisionRequest();
            request.OperationArgs = operationArgs;
            request.AdvanceInvoiceDivisionPositions = new List<AdvanceInvoiceDivisionPositionDTO>();
            // These parameters are passed on to every SetValueWithValueChanged call and to each
            // document's Update when the request is applied.
            request.AdditionalParams = new Dictionary<string, object>
            {
                { "SessionWithoutGUI", true },
                { "StopAtValidationWarning", false }
            };
            foreach (var advanceInvoiceDivisionPosition in advanceInvoiceDivisionPositions)
            {
                request.AdvanceInvoiceDivisionPositions.Add(new AdvanceInvoiceDivisionPositionDTO()
                {
                    DocumentId = advanceInvoiceDivisionPosition.DocumentId,
                    NewForeignOrderNodeId = advanceInvoiceDivisionPosition.NewForeignOrderNodeId,
                    NewForeignOrderOrdinalNumber = advanceInvoiceDivisionPosition.NewForeignOrderOrdinalNumber,
                    NewValueGross = advanceInvoiceDivisionPosition.NewValueGross,
                    OldForeignOrderNodeId = advanceInvoiceDivisionPosition.OldForeignOrderNodeId,
                    OldForeignOrderOrdinalNumber = advanceInvoiceDivisionPosition.OldForeignOrderOrdinalNumber,
                    OldForeignOrderPositionId = advanceInvoiceDivisionPosition.OldForeignOrderPositionId,
                    OldValueGross = advanceInvoiceDivisionPosition.OldValueGross,
                    PositionId = advanceInvoiceDivisionPosition.PositionId,
                    SettledValueGross = advanceInvoiceDivisionPosition.SettledValueGross,
                    IsNewPosition = advanceInvoiceDivisionPosition.IsNewPosition
                });
            }
            // One SaleDocument per distinct DocumentId, so UpdatePositions can edit each invoice
            // once for all of its division positions.
            request.AdvanceInvoiceDocuments = ReadAdvanceInvoices(advanceInvoiceDivisionPositions);
            return request;
        }
        public ForeignOrderPositionDivisionRequest CreateRequest(ForeignOrderPositionDivision foreignOrderPositionDivision, ExecuteOperationArgs operationArgs)
        {
            // Flattens the division positions of every foreign order position and keeps only those
            // whose ordinal number or gross value changed; for example old ordinal 2, new 2, gross
            // 100 to 100 is dropped, while gross 100 to 60 is kept.
            var positionWithChangeCollection = foreignOrderPositionDivision.ForeignOrderDivisionPositions
                .GetItems<ForeignOrderPositionDivisionPosition>()
                .SelectMany(c => c.AdvanceInvoiceDivisionPositions.GetItems<AdvanceInvoiceDivisionPositionLight>(AdvanceInvoiceDivisionPositionLight.Props))
                .Where(c => c.OldForeignOrderOrdinalNumber != c.NewForeignOrderOrdinalNumber || c.OldValueGross != c.NewValueGross);

            return CreateRequestBODY(positionWithChangeCollection, operationArgs);
        }
        public ForeignOrderPositionDivisionRequest CreateRequest(ForeignOrderDocument doc, ExecuteOperationArgs operationArgs)
        {
            // Same filter as the other overload, starting from the document's own positions
            // instead of a division object.
            var positionWithChangeCollection = doc.DocumentPositions
                .GetItems<ForeignOrderPosition>()
                .SelectMany(c => c.AdvanceInvoiceDivisionPositions.GetItems<AdvanceInvoiceDivisionPositionLight>(AdvanceInvoiceDivisionPositionLight.Props))
                .Where(c => c.OldForeignOrderOrdinalNumber != c.NewForeignOrderOrdinalNumber || c.OldValueGross != c.NewValueGross);

            return CreateRequestBODY(positionWithChangeCollection, operationArgs);
        }

        private Dictionary<int, SaleDocument> ReadAdvanceInvoices(IEnumerable<AdvanceInvoiceDivisionPositionLight> divisionPositions)
        {
            // Ids are made distinct first, so each advance invoice is read once even when several
            // division positions point at it.
            var aidIds = divisionPositions.Select(a => a.DocumentId).Distinct().ToList();
            var dict = new Dictionary<int, SaleDocument>();
            foreach (var id in aidIds)
            {
                if (!dict.TryGetValue(id, out var aidDef))
                {
                    aidDef = _metadataDTOFactory.Create<SaleDocument>("SaleDocument", true);
                    aidDef.Read(id);
                    dict.Add(id, aidDef);
                }
            }

            return dict;
        }

        /// <summary>
        /// Applies the changes to the loaded documents in memory without saving them and reports
        /// whether their totals are unchanged; the documents in the request stay modified
        /// afterwards.
        /// </summary>
        public bool CheckAdvanceInvoiceDivision(ForeignOrderPositionDivisionRequest request)
        {
            return UpdatePositions(request);
        }
        public void UpdateAdvanceInvoiceDivision(ForeignOrderPositionDivisionRequest request)
        {
            // Each document is saved after the edit whatever bool UpdatePositions returns, using
            // the request's additional parameters.
            UpdatePositions(request);
            foreach (var aiDoc in request.AdvanceInvoiceDocuments.Values)
            {
                aiDoc.Update(request.AdditionalParams, true);
            }
        }

        private bool UpdatePositions(ForeignOrderPositionDivisionRequest request)
        {
            foreach (var aiDoc in request.AdvanceInvoiceDocuments.Values)
            {
                var aiPositions = aiDoc.DocumentPositions.GetItems<SalePosition>();
                // Totals are captured before editing so the recalculated ones can be compared at
                // the end.
                var beforeCorrectionGross = aiDoc.ValueGross.Value;
                var beforeCorrectionNet = aiDoc.Value.Value;
                var beforeCorrectionVat = aiDoc.ValueVat.Value;
                // New positions are appended after the current highest ordinal number and node id;
                // a document with no positions makes this Max throw.
                var lastOrdinalNumber = aiPositions.Max(p => p.OrdinalNumber.Value.GetValueOrDefault());
                var lastnodeId = aiPositions.Max(p => p.NodeId.Value);

                foreach (var divPos in request.AdvanceInvoiceDivisionPositions.Where(p => p.DocumentId == aiDoc.Id.Value))
                {
                    var savePosBefore = aiPositions.Where(p => p.Id.Value == divPos.PositionId).FirstOrDefault();
                    // Three cases: a new position is added, an unchanged ordinal only changes the
                    // gross, and a changed ordinal relinks the existing position to another
                    // foreign order position.
                    if (divPos.IsNewPosition)
                    {
                        // When ForeignOrderPositions is set, First throws if no foreign order
                        // position has the new ordinal number; when it is null, the old foreign
                        // order position id and the existing position's description are used
                        // instead.
                        var foPos = request.ForeignOrderPositions?.First(p => p.OrdinalNumber.Value == divPos.NewForeignOrderOrdinalNumber);
                        int zpId;
                        string description;
                        if (foPos != null)
                        {
                            zpId = foPos.Id.Value;
                            description = foPos.Description.Value;
                        }
                        else
                        {
                            zpId = divPos.OldForeignOrderPositionId;
                            description = savePosBefore.Description.Value;
                        }
                        var newPos = aiDoc.DocumentPositions.AddNew<SalePosition>();
                        newPos.RelatedForeignOrderPositionId.Value = zpId;
                        // The relation XML is reset to an empty element before the single relation
                        // to the foreign order position is added.
                        newPos.RelationsZp.Xml = "<RelationsZp />";
                        newPos.RelationsZp.AddNew<RelationZp>().ZpId.Value = zpId;
                        newPos.Quantity.Value =
                        newPos.EvidenceQuantity.Value = decimal.One;
                        // Example: with a highest ordinal of 5 and node id 12, the first new
                        // position gets 6 and 13, the next 7 and 14.
                        newPos.OrdinalNumber.Value = ++lastOrdinalNumber;
                        newPos.NodeId.Value = ++lastnodeId;
                        newPos.Description.Value = description;
                        newPos.ProductId.Value = savePosBefore.ProductId.Value;
                        // VAT rate, product and tax category come from the position being divided;
                        // VAT rate and gross are set through SetValueWithValueChanged with the
                        // request's operation args.
                        newPos.VatRateId.SetValueWithValueChanged(savePosBefore.VatRateId.Value, request.OperationArgs, request.AdditionalParams);
                        newPos.ValueGross.SetValueWithValueChanged(divPos.NewValueGross, request.OperationArgs, request.AdditionalParams);
                        newPos.TaxCategoryId.Value = savePosBefore.TaxCategoryId.Value;
                    }
                    else if (divPos.OldForeignOrderOrdinalNumber == divPos.NewForeignOrderOrdinalNumber)
                    {
                        savePosBefore.ValueGross.SetValueWithValueChanged(divPos.NewValueGross, request.OperationArgs, request.AdditionalParams);
                        continue;
                    }
                    else
                    {
                        var foPos = request.ForeignOrderPositions?.First(p => p.OrdinalNumber.Value == divPos.NewForeignOrderOrdinalNumber);
                        var zpId = foPos?.Id.Value ?? divPos.OldForeignOrderPositionId;
                        // Existing relations are deleted before relinking, so the position ends up
                        // with exactly one relation, to the new foreign order position.
                        savePosBefore.RelationsZp.DeleteAll();
                        savePosBefore.RelatedForeignOrderPositionId.Value = zpId;
                        savePosBefore.RelationsZp.Xml = "<RelationsZp />";
                        savePosBefore.RelationsZp.AddNew<RelationZp>().ZpId.Value = zpId;
                        savePosBefore.ValueGross.SetValueWithValueChanged(divPos.NewValueGross, request.OperationArgs, request.AdditionalParams);
                    }
                }

                // After all edits the totals are recalculated; if net, VAT or gross moved, false
                // is returned at once and later documents are left unedited. Example: a gross of
                // 1000 split into 600 and 400 keeps 1000 and passes, while 600 and 300 gives 900
                // and fails.
                _vatCalculationService.CalculateNetVatGrossValues(aiDoc);
                if (beforeCorrectionGross != aiDoc.ValueGross.Value
                    || beforeCorrectionVat != aiDoc.ValueVat.Value
                    || beforeCorrectionNet != aiDoc.Value.Value)
                {
                    return false;
                }
            }
            // True when every advance invoice kept its totals, and also when the request holds no
            // documents.
            return true;
        }
    }
}

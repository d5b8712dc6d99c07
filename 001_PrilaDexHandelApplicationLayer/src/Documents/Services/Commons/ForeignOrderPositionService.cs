namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons
{
    using PrilaDex.Common.Metadata.API.DTO;
    using PrilaDex.Common.Tools;
    using PrilaDex.Handel.Interfaces.DTO.Positions;
    using PrilaDex.Handel.Interfaces.Enums;
    using PrilaDex.Handel.Interfaces.Metadata.DTO;
    using PrilaDex.Handel.Interfaces.Repositories.WorkParameters;
    using PrilaDex.Handel.Interfaces.Services.Documents;
    using System.Collections.Generic;
    using System.Linq;

    /// <inheritdoc cref="IForeignOrderPositionService"/>
    public class ForeignOrderPositionService : IForeignOrderPositionService
    {
        /// <inheritdoc/>
        public bool SelectedHaveUsedInAdvanceInvoice(ExecuteOperationArgs operationArgs, ForeignOrderDocument doc)
        {
            var selectedIndexes = operationArgs.GetParam<IEnumerable<int>>("SelectedItems").ToList();

            var elements = doc.DocumentPositions.GetItems<ForeignOrderPositionLight>(ForeignOrderPositionLight.Props);

            // wybrane indeksy
            var selectedNodeIds = elements
                .Where(p => selectedIndexes.Contains(p._Index))
                .Select(p => p.IsElementOfSet ? p.ParentId : p.NodeId).Distinct()
                .ToList();

            // A selected set element is replaced by its parent's node id, so its parent set's
            // UsedInAdvanceInvoice flag decides. For example, selecting an element with ParentId 7
            // checks node 7. An empty selection returns false.
            return elements
                .Any(p => selectedNodeIds.Contains(p.NodeId) && p.UsedInAdvanceInvoice);

        }

        /// <inheritdoc/>
        public bool SelectedHaveValueInAdvanceInvoice(ExecuteOperationArgs operationArgs, ForeignOrderDocument doc)
        {
            var selectedIndexes = operationArgs.GetParam<IEnumerable<int>>("SelectedItems").ToList();

            var elements = doc.DocumentPositions.GetItems<ForeignOrderPositionLight>(ForeignOrderPositionLight.Props);

            // wybrane indeksy
            var selectedNodeIds = elements
                .Where(p => selectedIndexes.Contains(p._Index))
                .Select(p => p.NodeId).Distinct()
                .ToList();

            // Unlike the check above, elements are not mapped to their parent set here, so only
            // the selected nodes' own gross advance value counts. It must be greater than zero.
            return elements
                .Any(p => selectedNodeIds.Contains(p.NodeId) && p.AdvanceInvoiceValueGross > 0);
        }

        /// <inheritdoc/>
        public bool CanRemoveStockElementOfSet(ExecuteOperationArgs operationArgs, ForeignOrderDocument doc)
        {
            // A null document, or one with sets that have no elements, skips the check and always
            // allows removal.
            if (doc != null && !doc.HasSetsWithoutElements())
            {
                var selectedIndexes = operationArgs.GetParam<IEnumerable<int>>("SelectedItems").ToList();

                var elements = doc.DocumentPositions.GetItems<ForeignOrderPositionLight>(ForeignOrderPositionLight.Props);

                // wybrane indeksy
                var checkedElements = elements
                    .Where(p => selectedIndexes.Contains(p._Index))
                    .Where(x => x.IsElementOfSet && x.Value != 0);

                // identyfikatory głównych węzłów
                var headersNodes = checkedElements.Select(x => x.ParentId).Distinct();

                // Removal is blocked only when a selected set element with a nonzero Value belongs
                // to a parent set whose StockStatus is the Stock description. Elements with Value
                // 0 never block, and if none match the method returns true.
                return !elements.Any((p) => headersNodes.Contains(p.NodeId) && p.IsSet && p.StockStatus.Equals(ForeignOrderDocumentStateEnum.Stock.GetDescription()));
            }


            return true;
        }

        private bool IsStockedElementOrSet(ExecuteOperationArgs operationArgs, ForeignOrderDocument doc)
        {
            var selectedIndexes = operationArgs.GetParam<IEnumerable<int>>("SelectedItems").ToList();

            var elements = doc.DocumentPositions.GetItems<ForeignOrderPositionLight>(ForeignOrderPositionLight.Props);

            // wybrane indeksy
            var checkedElements = elements
                .Where(p => selectedIndexes.Contains(p._Index));

            // identyfikatory głównych węzłów
            var headersNodes = checkedElements.Select(x => new { Id = x.IsElementOfSet ? x.ParentId : x.NodeId }).Distinct().ToList();

            //Jeżeli w przypadku zestawów w wybranej pozycji nie ma ani jednego zestawu z elementem złączonym z magazynem, to nie można przypisać połączenia z magazynem
            //Jeżeli są już pozycje połączone, to można wykonać dla pozostałych - nie pokazuj błędu 
            return !elements.Any((p) => headersNodes.Select(x => x.Id).Contains(p.NodeId) && p.IsSet && p.StockStatus.Equals(ForeignOrderDocumentStateEnum.Stock.GetDescription()));
        }

        /// <summary>
        /// Dodawanie elementu do zestawu łączonego z magazynem.
        /// </summary>        
        public bool CanAddElementOfSetToStockSet(ExecuteOperationArgs operationArgs, ForeignOrderDocument doc)
        {
            // The stock check runs only for a non-null document in which every set has elements.
            return doc == null || doc.HasSetsWithoutElements() || IsStockedElementOrSet(operationArgs, doc);
        }

        /// <summary>
        /// Dodawanie upustu do elementu wchodzącego w skład zestawu łączonego z magazynem.
        /// </summary>        
        public bool CanAddDiscountToStockSet(ExecuteOperationArgs operationArgs, ForeignOrderDocument doc)
        {
            // This uses the same rule as adding an element, so a discount on a stocked set is
            // refused whenever adding an element would be.
            return doc == null || doc.HasSetsWithoutElements() || IsStockedElementOrSet(operationArgs, doc);
        }

        protected bool IsAnyCopiedPositionCanChangeStockSet(IEnumerable<ForeignOrderPositionLight> docPos, ArticleReselected pasteParam, IEnumerable<IClipboardPositionDTO> copiedElements)
        {
            // An empty list of positions or an empty clipboard means nothing can change a stocked
            // set.
            if ((docPos != null && !docPos.Any()) || (copiedElements != null && !copiedElements.Any())) return false;

            // identyfikatory głównych węzłów
            var headersNodes = docPos.Select(x => new { Id = x.IsElementOfSet ? x.ParentId : x.NodeId }).Distinct().ToList();

            //Pobieram pozycje dokumentu, które są zestawami połączonymi z magazynem
            var stockSetPositionLights = docPos.Where((p) => headersNodes.Select(x => x.Id).Contains(p.NodeId) && p.IsSet && p.StockStatus.Equals(ForeignOrderDocumentStateEnum.Stock.GetDescription())).ToList();
            // With no set linked to stock, no paste can alter stocked contents.
            if (!stockSetPositionLights.Any()) return false;

            // Przygotowuję listę do sprawdzenia pozycji dokumentu
            var stockDocPositions = new List<ForeignOrderPositionLight>();

            // Dodajemy zestawy połączone z magazynem i zestawy połączone z magazynem gdy wybrany parametr wklejania ingoruję relację z towarem
            var stockPositionLights = stockSetPositionLights.Where((x) => x.ProductId != 0);
            // Stocked sets with a product are added first and those with ProductId 0 after them,
            // so the list holds every stocked set.
            stockDocPositions.AddRange(stockPositionLights);
            var stockPositionLights2 = stockSetPositionLights.Where((x) => x.ProductId == 0);
            stockDocPositions.AddRange(stockPositionLights2);
            // Dodajemy elementy relacji z towarem
            var itemLights = docPos.Where((x) => x.IsElementOfSet && stockDocPositions.FirstOrDefault((z) => z.NodeId == x.ParentId) != null);
            stockDocPositions.AddRange(itemLights);

            // The first copied item that matches decides the result. Items whose PositionType is
            // the default value are skipped.
            foreach (var item in copiedElements)
            {
                //Jeżeli ma ProductId równe 0 to sprawdzamy również opis i jednostkę miarę                
                if (item.PositionType != default(PositionType))
                {
                    // A nonzero ProductId matches on the id alone. ProductId 0 also needs equal
                    // description and unit, with null treated as an empty string. Either match
                    // counts only when pasting uses ReselectMaintainTransactionValue.
                    if (item.ProductId != 0)
                    {
                        //Sprawdzam czy produkt jest w zestawie w stocku i context menu to relacja-ignoruj powiązanie z towarem

                        if ((stockDocPositions.FirstOrDefault((x) => x.ProductId == item.ProductId) != null) && pasteParam == ArticleReselected.ReselectMaintainTransactionValue)
                            return true;
                    }
                    else
                    {
                        //Jeżeli nie ma zestawu w stocku i był id = 0 to szukam po opisie i jednostce miary
                        if ((stockDocPositions.FirstOrDefault((x) => x.ProductId == item.ProductId && (x.Description ?? "") == (item.Description ?? "") && (x.UnitOfMeasurement ?? "") == (item.UnitOfMeasurement ?? ""))) != null && pasteParam == ArticleReselected.ReselectMaintainTransactionValue)
                            return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Wklejanie pozycji do dokumentu.
        /// </summary>
        public bool CanAddItemsFromClipboard(ExecuteOperationArgs operationArgs, ForeignOrderDocument doc, ArticleReselected pasteParam, IEnumerable<IClipboardPositionDTO> copiedElements)
        {
            // Without stocked sets that have elements to protect, pasting is always allowed.
            if (doc == null || doc.HasSetsWithoutElements())
            {
                return true;
            }
            else
            {
                var docPos = doc.DocumentPositions.GetItems<ForeignOrderPositionLight>(ForeignOrderPositionLight.Props);

                // The result is negated, so true means the paste may proceed.
                return !IsAnyCopiedPositionCanChangeStockSet(docPos, pasteParam, copiedElements);
            }

        }

    }
}

/*
 * Works out which grid positions of a document are really removed when the user deletes a
 * selection. It builds the document from the operation arguments, reads the selected indexes from
 * the "SelectedItems" parameter and writes an adjusted, sorted index list back under the same key.
 * For correction documents, deleting a correction position also restores its corrected counterpart
 * through UpdatePositionStatuses. For other documents, it rejects the removal when a position
 * fails ValidateCompletedToRemove, drops set elements that may not be edited, and fills
 * "ItemsForCalculate" with the Ids of set headers that are left behind. In both paths it adds set
 * headers whose elements are all selected and elements of selected sets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Common.Business.ApplicationLayer.MediatR;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Users.API.DTO;
using PrilaDex.Document.FormCommands;
using PrilaDex.Handel.ApplicationLayer.FormCommands.DetailForm;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Metadata.Helpers;
using PrilaDex.Handel.Interfaces.Services.Documents;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons
{
    using PrilaDex.Common.Metadata.API.Services;
    using PrilaDex.Handel.ApplicationLayer.Interfaces;

    public class GridItemsService : IGridItemsService
    {
        private readonly IMetadataDTOFactory metadataDTOFactory;
        private readonly IDocumentTypeService documentTypeService;
        private readonly IDocumentAllocator documentAllocator;

        public GridItemsService(
            IMetadataDTOFactory metadataDTOFactory,
            IDocumentTypeService documentTypeService,
            IDocumentAllocator documentAllocator)
        {
            this.metadataDTOFactory = metadataDTOFactory;
            this.documentTypeService = documentTypeService;
            this.documentAllocator = documentAllocator;
        }

       /// <summary>
       /// Each call of RemoveSelectedItems builds one document through the allocator, and every
       /// later lookup works on that instance.
       /// </summary>
       private BaseDocument CreateInstance(ExecuteOperationArgs operationArgs)
        {
            return this.documentAllocator.Create<BaseDocument>(operationArgs);
        }


        public OperationResult RemoveSelectedItems(ExecuteOperationArgs args)
        {
            BaseDocument c = this.CreateInstance(args);
            // Pairs each position with its sequence number in the list, so Item1 is the grid index
            // and Item2 the position.
            List<(int Item1, BasePosition Item2)> selectedItemsCollection = c.DocumentPositions
                .GetItems<BasePosition>()
                .Select((BasePosition p, int i) => (i, p))
                .ToList();
            IEnumerable<int> selectedIndexes = args.GetParam<IEnumerable<int>>("SelectedItems", null);
            
            // Maps each selected index to its pair; an index with no matching entry gives a
            // default tuple whose Item2 is null.
            List<(int Item1, BasePosition Item2)> selectedItems = selectedIndexes
                .Select(i => selectedItemsCollection.Find((p) => p.Item1 == i))
                            .ToList();

            // The light view of the same positions, matched to the selection by _Index; the set
            // helpers below work on it.
            List<BasePositionLight> baseCollection = c.DocumentPositions
                .GetItems<BasePositionLight>(BasePositionLightPropertyHelper.RemoveSetsAndElementsProperties)
                .ToList();

            List<BasePositionLight> selectedCollection = baseCollection
                .Where(pos => selectedIndexes.Contains(pos._Index))
                .ToList();

            // Correction documents return from inside this block, so they skip the completion
            // check and never set ItemsForCalculate.
            if (documentTypeService.IsCorrectionDocType(c.BaseType.Value))
            {
                List<int> indexesToDelete = new List<int>();

                // Statuses are reworked only when at least one selected item is a correction or
                // new-correct position.
                if (selectedItems.Any(i => i.Item2.IsCorrectionPosition.Value || i.Item2.IsNewCorrectPosition.Value))
                {
                    List<(int, BasePosition)> itemsToUpdate = new List<(int, BasePosition)>();
                    selectedItems.ForEach(s =>
                    {
                        // A correction set header or element that is not yet queued pulls in its
                        // whole set: the corrected counterparts go to itemsToUpdate, and the
                        // correction header with its correction elements goes to the delete list.
                        // The return skips the single-item rules below.
                        if (s.Item2.IsElementOfSet.Value || s.Item2.IsSet.Value)
                        {
                            if (s.Item2.IsCorrectionPosition.Value && IndexNotInCollectionToDelete(s.Item1, indexesToDelete))
                            {
                                var setPositions = FindSetWithElementsCorrected(selectedItemsCollection, s);
                                itemsToUpdate.AddRange(setPositions);
                                var items = FindSetWithElementsCorrection(selectedItemsCollection, s);
                                indexesToDelete.AddRange(items.Select(i => i.Item1));
                                return;
                            }
                        }

                        // For a lone correction position, it is queued for status restoration, and
                        // the index of the correction position that shares its CorrectedPositionId
                        // is queued for deletion.
                        if (s.Item2.IsCorrectionPosition.Value && IndexNotInCollectionToDelete(s.Item1, indexesToDelete))
                        {
                            itemsToUpdate.Add(s);
                            // Single expects exactly one correction position with this
                            // CorrectedPositionId among all positions.
                            var sourceId = selectedItemsCollection.Single(sel => sel.Item2.CorrectedPositionId.Value == s.Item2.CorrectedPositionId.Value && sel.Item2.IsCorrectionPosition.Value).Item1;
                            indexesToDelete.Add(sourceId);
                            return;
                        }

                        // All three branches add the item's own index, so a new-correct position
                        // that is not yet queued is deleted whatever its set flags.
                        if (s.Item2.IsNewCorrectPosition.Value && s.Item2.IsSet.Value && IndexNotInCollectionToDelete(s.Item1, indexesToDelete))
                            indexesToDelete.Add(s.Item1);
                        else if (s.Item2.IsNewCorrectPosition.Value && s.Item2.IsElementOfSet.Value && !s.Item2.NoEditOfSet.Value && IndexNotInCollectionToDelete(s.Item1, indexesToDelete))
                            indexesToDelete.Add(s.Item1);
                        else if (s.Item2.IsNewCorrectPosition.Value && IndexNotInCollectionToDelete(s.Item1, indexesToDelete))
                            indexesToDelete.Add(s.Item1);

                        return;
                    });

                    // Runs after the loop, so each corrected counterpart gathered for the
                    // selection is restored before the delete list is finalised.
                    this.UpdatePositionStatuses(c, selectedItemsCollection, itemsToUpdate);
                }

                List<int> headers = FindAloneHeaders(baseCollection, selectedCollection);
                // Union drops duplicates and OrderBy sorts ascending, so the list stays sorted and
                // free of repeats after each merge.
                indexesToDelete = indexesToDelete.Union(headers).OrderBy(x => x).ToList();

                List<int> elements = FindAloneElements(baseCollection, selectedCollection);
                indexesToDelete = indexesToDelete.Union(elements).OrderBy(x => x).ToList();

                // The adjusted list replaces the caller's selection under the same key.
                args.OperationParams["SelectedItems"] = indexesToDelete;

                return Result.Ok(args);
            }

            var found = selectedItems;

            // When set headers are selected, their elements are added and the headers dropped, so
            // the completion check below looks at elements only.
            if (selectedItems.Any(x => x.Item2.IsSet.Value))
            {
                var headerIds = selectedItems.Where(x => x.Item2.IsSet.Value).Select(x => x.Item2.NodeId.Value);
                IEnumerable<int> elementIds = baseCollection.Where(x => x.IsElementOfSet && headerIds.Contains(x.ParentId)).Select(x => x.NodeId);
                found = found.Union(elementIds.Select(x => selectedItemsCollection.Find((p) => p.Item2.NodeId.Value == x))).ToList();
                found = found.Where(x => !x.Item2.IsSet.Value).ToList();
            }

            // Any position that fails the check stops the whole removal with an error result, and
            // SelectedItems is left as the caller sent it.
            if (found.Any(x => !x.Item2.ValidateCompletedToRemove()))
            {
                return Result.Error(args, "Nie można usunąć pozycji zrealizowanej przez inny dokument.");
            }

            // The count is taken before filtering, so a difference later shows that some selected
            // items were skipped.
            int selectedCount = selectedIndexes.Count();
            List<BasePosition> items = selectedItems.Select(i => i.Item2).ToList();
            // From here selectedIndexes holds NodeId minus one of the removable items; for advance
            // invoices, every set element is skipped.
            selectedIndexes = this.SkipIrremovableIndexes(items, c.IsAdvanceInvoice());

            int selectedCountForDelete = selectedIndexes.Count();

            // The selection is rebuilt only when something was skipped, so the set lookups below
            // see only removable items.
            if (selectedCount != selectedCountForDelete)
            {
                selectedCollection = baseCollection.Where(pos => selectedIndexes.Contains(pos._Index)).ToList();
            }

            List<int> aloneHeaders = FindAloneHeaders(baseCollection, selectedCollection);
            selectedIndexes = selectedIndexes.Union(aloneHeaders).OrderBy(x => x).ToList();

            List<int> aloneElements = FindAloneElements(baseCollection, selectedCollection);
            selectedIndexes = selectedIndexes.Union(aloneElements).OrderBy(x => x).ToList();


            args.OperationParams["SelectedItems"] = selectedIndexes;

            // Set headers that keep some selected elements but are not selected themselves; their
            // Ids, not their indexes, are passed on.
            List<int> setHeaders = FindSetHeadersForCalculate(baseCollection, selectedCollection);
            args.OperationParams["ItemsForCalculate"] = setHeaders;

            bool IsItemDeleted = false;
            // The flag is set only when items were skipped and some selected element's parent set
            // is not also selected.
            if (selectedCount != selectedCountForDelete)
            {
                List<int> selectedSetsNodeId = items.Where(a => a.IsSet.Value).Select(a => a.NodeId.Value).ToList();
                var diff = items.Where(a => a.IsElementOfSet.Value).Select(a => a.ParentId.Value).ToList().Where(a => !selectedSetsNodeId.Contains(a));
                if (diff.Any()) IsItemDeleted = true;
            }            

            if (IsItemDeleted)
                return Result.Ok(args, "Usuwanie pojedynczych składowych kompletu nie jest możliwe.");

            return Result.Ok(args);
        }

        private bool IndexNotInCollectionToDelete(int index, IEnumerable<int> indexesToDelete)
        {
            return !indexesToDelete.Contains(index);
        }

        /// <summary>
        /// For each item, it looks for a light position that is flagged as corrected, has the same
        /// ordinal number and sits at the item's index or one below it. For example, Item1 7
        /// matches _Index 7 or 6. It turns that position back into an ordinary one by taking its
        /// corrected Id and clearing compensation and the correction flags. It then marks the
        /// position modified and writes it back to the document.
        /// </summary>
        private void UpdatePositionStatuses(BaseDocument document, List<(int, BasePosition)> positions, List<(int, BasePosition)> itemsToDelete)
        {
            IList<BasePositionLight> positionsLight = document.DocumentPositions.GetItems<BasePositionLight>(BasePositionLight.Props);
            itemsToDelete.ForEach(toDelete =>
            {
                var ordinalNumber = toDelete.Item2.OrdinalNumber.Value;

                var foundLightPos = positionsLight.FirstOrDefault(i => (i._Index + 1 == toDelete.Item1 || i._Index == toDelete.Item1) && i.OrdinalNumber == ordinalNumber && i.IsCorrectedPosition);
                if (foundLightPos != null)
                {
                    foundLightPos.Id = foundLightPos.CorrectedPositionId;
                    foundLightPos.Compensation = 0;
                    foundLightPos.CorrectedPositionId = 0;
                    foundLightPos.IsDocumentPosition = false;
                    foundLightPos.IsCorrectedPosition = false;
                    foundLightPos._Modified = true;
                    document.DocumentPositions.SetItem(foundLightPos, BasePositionLight.Props);
                }
            });
        }

        /// <summary>
        /// Keeps an item unless it is a set element with NoEditOfSet set, or a set element while
        /// skip is true. For example, an element with NoEditOfSet false is kept when skip is false
        /// and dropped when skip is true.
        /// </summary>
        private IEnumerable<int> SkipIrremovableIndexes(List<BasePosition> selectedItems, bool skip)
        {
            return selectedItems
                .Where(x =>
                            (!x.IsElementOfSet.Value || !x.NoEditOfSet.Value) &&
                            !(x.IsElementOfSet.Value && skip))
                .Select(x => x.NodeId.Value - 1)
                .OrderBy(x => x)
                .ToList();
        }

        /// <summary>
        /// Adds a set header when none of its elements lies outside the selected elements. For
        /// example, with header NodeId 3 and elements 4 and 5, selecting both adds index 2, while
        /// selecting only 4 adds nothing. Null inputs give an empty list, and Distinct covers
        /// elements that share a parent.
        /// </summary>
        public List<int> FindAloneHeaders(List<BasePositionLight> positions, List<BasePositionLight> selectedPositions)
        {
            List<int> headers = new List<int>();
            if (positions == null || selectedPositions == null) return headers;

            var elementOfSet = selectedPositions.Where(x => x.IsElementOfSet);
            IEnumerable<int> elementsOfSetIds = elementOfSet.Select(x => x.NodeId).ToList();
            foreach (var id in elementOfSet.Select(x => x.ParentId))
            {
                if (!positions.Exists(x => x.ParentId == id && !elementsOfSetIds.Contains(x.NodeId)))
                {
                    headers.Add(id - 1);
                }
            }

            return headers.Distinct().OrderBy(x => x).ToList();
        }

        /// <summary>
        /// Returns the indexes of document-position elements under a selected set whose correction
        /// and corrected flags equal their header's. First expects each such parent to be present
        /// in positions.
        /// </summary>
        public List<int> FindAloneElements(List<BasePositionLight> positions, List<BasePositionLight> selectedPositions)
        {
            if (positions == null || selectedPositions == null) return new List<int>();

            IEnumerable<int> setNodeIds = selectedPositions.Where(x => x.IsSet).Select(x => x.NodeId);
            IList<int> result = positions
                .Where(x => setNodeIds.Contains(x.ParentId) &&
                            x.IsDocumentPosition &&
                            positions.First(p => p.NodeId == x.ParentId).IsCorrectionPosition == x.IsCorrectionPosition &&
                            positions.First(p => p.NodeId == x.ParentId).IsCorrectedPosition == x.IsCorrectedPosition)
                .Select(x => x.NodeId - 1)
                .Distinct()
                .OrderBy(x => x).ToList();

            return result.ToList();
        }

        /// <summary>
        /// Collects the parents of selected elements, removes the headers that are selected
        /// themselves, and returns the distinct Ids of those left.
        /// </summary>
        public List<int> FindSetHeadersForCalculate(List<BasePositionLight> positions, List<BasePositionLight> selectedPositions)
        {
            if (positions == null || selectedPositions == null) return new List<int>();

            var selectedElementsOfSet = selectedPositions.Where(x => x.IsElementOfSet);
            var selectedElementsOfSetParentIds = selectedElementsOfSet.Select(x => x.ParentId).Distinct();
            var headers = positions
                .Where(x => selectedElementsOfSetParentIds.Contains(x.NodeId))
                .ToList();

            var selectedHeaders = selectedPositions.Where(x => x.IsSet);
            var selectedHeadersNodeId = selectedHeaders.Select(x => x.NodeId);
            headers
                .RemoveAll(x => selectedHeadersNodeId.Contains(x.NodeId));

            return headers.Select(x => x.Id).Distinct().ToList();
        }

        /// <summary>
        /// For a header, finds the corrected position with the same ordinal number, plus corrected
        /// elements parented to the selected header. For an element, it does the same, starting
        /// from its parent header's ordinal number. When a lookup finds nothing, the default tuple
        /// has a null Item2 and an empty list is returned.
        /// </summary>
        private List<(int Item1, BasePosition Item2)> FindSetWithElementsCorrected(List<(int Item1, BasePosition Item2)> positions, (int Item1, BasePosition Item2) selectedItem)
        {
            List<(int Item1, BasePosition Item2)> list = new List<(int Item1, BasePosition Item2)>();

            var item = selectedItem.Item2;

            if (item.IsSet.Value)
            {
                int parentId = item.NodeId.Value;
                var correction = positions.FirstOrDefault(x => x.Item2.OrdinalNumber.Value == item.OrdinalNumber.Value && x.Item2.IsCorrectedPosition.Value);
                if (correction.Item2 == null) return list;

                list.Add(correction);
                list.AddRange(positions.Where(x => x.Item2.ParentId.Value == parentId && x.Item2.IsCorrectedPosition.Value));
            }
            else if (item.IsElementOfSet.Value)
            {
                int parentId = item.ParentId.Value;
                var setCorrection = positions.FirstOrDefault(x => x.Item2.NodeId.Value == parentId);
                if (setCorrection.Item2 == null) return list;
                var correction = positions.FirstOrDefault(x => x.Item2.OrdinalNumber.Value == setCorrection.Item2.OrdinalNumber.Value && x.Item2.IsCorrectedPosition.Value);
                if (correction.Item2 == null) return list;

                list.Add(correction);
                list.AddRange(positions.Where(x => x.Item2.ParentId.Value == parentId && x.Item2.IsCorrectedPosition.Value));
            }
            return list;
        }

        /// <summary>
        /// For a header, returns the header itself plus its correction elements; for an element,
        /// returns its parent header plus the correction elements under that parent, or an empty
        /// list when the parent is not found.
        /// </summary>
        private List<(int Item1, BasePosition Item2)> FindSetWithElementsCorrection(List<(int Item1, BasePosition Item2)> positions, (int Item1, BasePosition Item2) selectedItem)
        {
            List<(int Item1, BasePosition Item2)> list = new List<(int Item1, BasePosition Item2)>();

            var item = selectedItem.Item2;

            if (item.IsSet.Value)
            {
                int parentId = item.NodeId.Value;
                list.Add(selectedItem);
                list.AddRange(positions.Where(x => x.Item2.ParentId.Value == parentId && x.Item2.IsCorrectionPosition.Value));
            }
            else if (item.IsElementOfSet.Value)
            {
                int parentId = item.ParentId.Value;
                var setCorrection = positions.FirstOrDefault(x => x.Item2.NodeId.Value == parentId);
                if (setCorrection.Item2 == null) return list;
                list.Add(setCorrection);
                list.AddRange(positions.Where(x => x.Item2.ParentId.Value == parentId && x.Item2.IsCorrectionPosition.Value));
            }
            return list;
        }
    }
}

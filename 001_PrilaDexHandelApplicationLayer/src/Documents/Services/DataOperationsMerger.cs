/*
 * Merges several lists of DataOperation into one list, treating operations with the same
 * OperationName and ExecutionPriority as a single entry. The first occurrence is kept, in order of
 * first appearance, and each later match is merged into it through DataOperation.Merge, so that
 * first object is changed in place. Null arrays, lists and items are skipped, and an empty list is
 * returned when nothing is given.
 */
using System.Collections.Generic;
using PrilaDex.Common.Metadata.API.DTO;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services
{
    /// <summary>
    /// Klasa odpowiada za scalanie listy obiektów <see cref="DataOperation"/>.
    /// </summary>
    public class DataOperationsMerger : IDataOperationsMerger
    {
        /// <inheritdoc />
        public IList<DataOperation> Merge(params IList<DataOperation>[] operations)
        {
            var dataOperations = new Dictionary<string, DataOperation>();
            var mergedOperations = new List<DataOperation>();

            if (operations != null)
            {
                foreach (var list in operations)
                {
                    if (list != null)
                    {
                        foreach (var operation in list)
                        {
                            if (operation != null)
                            {
                                // Operations with the same name but different priorities stay
                                // separate. For example, name A with priorities 0 and 1 gives the
                                // keys A_0 and A_1.
                                string key = $"{operation.OperationName}_{operation.ExecutionPriority}";

                                if (dataOperations.TryGetValue(key, out var destOperation))
                                {
                                    // operacja o danej nazwie i priorytecie jest już zdefiniowana, scal ją 
                                    destOperation.Merge(operation);
                                }
                                else
                                {
                                    // operacji nie ma jeszcze w kolekcji, dodaj ją
                                    dataOperations[key] = operation;
                                    mergedOperations.Add(operation);
                                }
                            }
                        }
                    }
                }
            }
            return mergedOperations;
        }
    }
}

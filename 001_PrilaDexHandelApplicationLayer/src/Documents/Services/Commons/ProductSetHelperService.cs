/*
 * Finds product sets and their elements among a document's positions. An element is a position
 * flagged IsElementOfSet whose ParentId equals the set's NodeId, and the set itself is the
 * position flagged IsSet that carries that NodeId.
 */
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Metadata.Helpers;
using PrilaDex.Handel.Interfaces.Services.Documents;
using System.Collections.Generic;
using System.Linq;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons
{
    public class ProductSetHelperService : IProductSetHelperService
    {
        public IEnumerable<T> GetElementsOfSet<T>(BaseDocument document, int nodeId) where T : BasePosition
        {
            // Positions are fetched when the method is called, while the Where filter runs lazily
            // when the caller enumerates the result.
            return document.DocumentPositions.GetItems<T>()
                    .Where(x => x.ParentId.Value == nodeId && x.IsElementOfSet.Value);
        }

        public IEnumerable<SaleBasePositionLight> GetElementsOfSetLight(SaleBaseDocument document, int nodeId, bool includeCorrected = false)
        {
            // The light variants read only the listed price properties and skip positions marked
            // IsCorrectedPosition unless includeCorrected is true.
            return ((BaseDocument)document).DocumentPositions.GetItems<SaleBasePositionLight>(SaleBasePositionLightPropertyHelper.GetPricesProperties)
                    .Where(x => x.ParentId == nodeId && x.IsElementOfSet && (includeCorrected || !x.IsCorrectedPosition));
        }

        public IEnumerable<SalePositionLight> GetElementsOfSetLightExtended(SaleBaseDocument document, int nodeId, bool includeCorrected = false)
        {
            return ((BaseDocument)document).DocumentPositions.GetItems<SalePositionLight>(SalePositionLightPropertyHelper.GetPricesPropertiesExtended)
                    .Where(x => x.ParentId == nodeId && x.IsElementOfSet && (includeCorrected || !x.IsCorrectedPosition));
        }

        public T GetProductSet<T>(BaseDocument document, int parentId) where T : BasePosition
        {
            // Returns null when no set position has this NodeId; if several match, the first in
            // GetItems order wins.
            return document.DocumentPositions.GetItems<T>()
                    .Where(x => x.NodeId.Value == parentId && x.IsSet.Value).FirstOrDefault();
        }

        public SaleBasePositionLight GetProductSetLight(SaleBaseDocument document, int parentId)
        {
            return document.DocumentPositions.GetItems<SaleBasePositionLight>(SaleBasePositionLightPropertyHelper.GetPricesProperties)
                    .Where(x => x.NodeId == parentId && x.IsSet).FirstOrDefault();
        }
    }
}

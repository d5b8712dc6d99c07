/*
 * Checks InventoryPositionsBusinessService.IsPositionValueValid against document and line DTOs
 * that MetadataDTOFactory builds from small XML fragments. Both the factory and the service are
 * given null dependencies.
 */
using System.Xml.Linq;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Handel.ApplicationLayer.Documents.Services;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using Xunit;

namespace PrilaDex.Tests
{
    /// <summary>001's check of a stock document line's value, read from the form DTOs (InventoryValidatorService's rule).</summary>
    public class InventoryPositionRulesTests
    {
        [Fact]
        public void LineValueMayNotExceedItsPurchaseCostUnlessTheDocumentReleases()
        {
            var factory = new MetadataDTOFactory(null);
            var service = new InventoryPositionsBusinessService(null);
            InventoryDocument Doc(bool release) => factory.CreateFromData<InventoryDocument>(
                XDocument.Parse("<InventoryDocument><IsRelease>" + (release ? "true" : "false") + "</IsRelease></InventoryDocument>"));
            InventoryPosition Line(string cost) => factory.CreateFromData<InventoryPosition>(
                XDocument.Parse("<InventoryPosition><Value>12</Value>" + cost + "</InventoryPosition>"));

            // Line value 12 against cost 10 fails on a non-release document. A cost of 12 passes,
            // a line with no cost passes, and a release document passes even with cost 10.
            Assert.False(service.IsPositionValueValid(Doc(false), Line("<PurchaseCost>10</PurchaseCost>")));
            Assert.True(service.IsPositionValueValid(Doc(false), Line("<PurchaseCost>12</PurchaseCost>")));
            Assert.True(service.IsPositionValueValid(Doc(false), Line("")));
            Assert.True(service.IsPositionValueValid(Doc(true), Line("<PurchaseCost>10</PurchaseCost>")));
        }
    }
}

/*
 * Exercises the metadata wrapper over XML data. Doc and Pos are typed wrappers whose properties
 * read child elements through GetProp, and PosRow is a plain row used to add an item. One test
 * edits, keeps, deletes and adds positions and checks each item's modification status. The other
 * reads custom fields stored as CF_-prefixed elements, including a nil one.
 */
using System.Linq;
using System.Xml.Linq;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Enums;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using Xunit;

namespace PrilaDex.Tests
{
    /// <summary>What a form DTO tells about its items and custom fields (as the IORec services read them before saving).</summary>
    public class MetadataDTOWrapperTests
    {
        public class Doc : ComplexTypeWrapper
        {
            /// <summary>
            /// Binds to the Positions element with each item a Pos element wrapped as Pos; the
            /// lambda is the factory for the collection wrapper.
            /// </summary>
            public ICollectionTypeWrapper Positions => GetProp("Positions", "Pos", typeof(Pos), () => new CollectionTypeWrapper());
        }

        public class Pos : ComplexTypeWrapper
        {
            public ISimpleTypeWrapper<int> Id => GetProp<SimpleTypeWrapper<int>>();

            public ISimpleTypeWrapper<decimal> Quantity => GetProp<SimpleTypeWrapper<decimal>>();
        }

        [Fact]
        public void ItemsReportHowTheyDifferFromTheDataAsTaken()
        {
            var doc = new MetadataDTOFactory(null).CreateFromData<Doc>(XDocument.Parse(
                "<Doc><Positions><Pos><Id>7</Id><Quantity>1</Quantity></Pos><Pos><Id>8</Id><Quantity>2</Quantity></Pos>"
                + "<Pos ModificationStatus=\"Deleted\"><Id>9</Id></Pos></Positions></Doc>"));

            doc.Positions.GetItems<Pos>()[0].Quantity.Value = 5;
            doc.Positions.AddItem(new PosRow { Id = 0, Quantity = 3 });

            var statuses = doc.Positions.GetItems<Pos>().Select(p => p.GetModificationStatus()).ToList();
            // The expected statuses follow the items in order: Modification for the edited first
            // item and null for the untouched second. The one marked Deleted in the XML gives
            // Delete, and the added row comes last as New.
            Assert.Equal(new XmlElementChangeType?[] { XmlElementChangeType.Modification, null, XmlElementChangeType.Delete, XmlElementChangeType.New }, statuses);
            Assert.Equal(DataTransferMode.All, doc.GetDataTransferMode());
        }

        [Fact]
        public void CustomFieldValueIsReadFromItsElement()
        {
            var doc = new MetadataDTOFactory(null).CreateFromData<Doc>(XDocument.Parse(
                "<Doc xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\"><CF_Kodklienta>K-1</CF_Kodklienta><CF_Empty xsi:nil=\"true\" /></Doc>"));

            // Spaces and the exclamation mark are dropped from the symbol before CF_ is prefixed,
            // which is how "Kod klienta" finds the CF_Kodklienta element.
            Assert.Equal("CF_Kodklienta", MetadataDTOWrapper.CustomFieldName("Kod klienta!"));
            Assert.Equal("K-1", doc.GetCustomFieldValueBySymbol("Kod klienta"));
            // The element with xsi:nil="true" reads as null rather than an empty string.
            Assert.Null(doc.GetCustomFieldValueBySymbol("Empty"));
            Assert.Empty(doc.GetCustomFieldsDefinitions(null));
        }

        public class PosRow : LightDataRow
        {
            public int Id { get; set; }

            public decimal Quantity { get; set; }
        }
    }
}

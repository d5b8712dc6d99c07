/*
 * Runs three data-operation services behind one MainDataOperationsService engine against
 * hand-written XML. The services cover discount conversion, advance-invoice settlement validation
 * and the select/unselect-all operations on remaining-quantity positions. The factory and the
 * engine depend on each other, so each receives the other through a Lazy that is read only after
 * the constructor has set both fields. Operations are reached either through a wrapper property's
 * SetValueWithValueChanged or directly through the engine with a path, an operation name and data.
 */
using System.Collections.Generic;
using System;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.DataOperations;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Handel.ApplicationLayer.Documents.Services;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using Xunit;

namespace PrilaDex.Tests
{
    /// <summary>The metadata engine running 001's data-operation services over their forms' XML data.</summary>
    public class MetadataFrameworkTests
    {
        private readonly MetadataDTOFactory factory;
        private readonly MainDataOperationsService engine;

        public MetadataFrameworkTests()
        {
            // One engine holding several services: each operation must reach the service that declares its path.
            factory = new MetadataDTOFactory(new Lazy<IMainDataOperationsService>(() => engine));
            // The factory's lambda reads the engine field only when its Lazy is first used, by
            // which time this assignment has completed; the services get the factory already built
            // on the line above.
            engine = new MainDataOperationsService(new Lazy<IEnumerable<IDataOperationsService>>(() => new IDataOperationsService[]
            {
                new ChangeDiscountDataOperationsService(factory),
                new AdvanceInvoiceSettlementDataOperationsService(factory),
                new PositionsRemainingQuantityDataOperations(factory)
            }));
        }

        [Theory]
        [InlineData(1, "25", "12.5")] // an amount of 25 on a sum of 200 becomes 12.5 %
        [InlineData(2, "12.5", "25")] // 12.5 % of 200 becomes an amount of 25
        public void ChangingTheDiscountKindConvertsTheDiscount(int kind, string discount, string expected)
        {
            var dto = factory.CreateFromData<ChangeDiscount>(XDocument.Parse(
                $"<ChangeDiscount><Discount>{discount}</Discount><SelectedPositionsValueSum>200</SelectedPositionsValueSum></ChangeDiscount>"));

            // The args carry the service's first declared data XPath, so the engine routes the
            // value change to ChangeDiscountDataOperationsService; no operation data is passed.
            var result = dto.DiscountKind.SetValueWithValueChanged(kind, new ExecuteOperationArgs(ChangeDiscountDataOperationsService.DataXPaths[0], null));

            Assert.False(result.HasErrors);
            Assert.Equal(decimal.Parse(expected, CultureInfo.InvariantCulture), dto.Discount.Value);
            Assert.Equal(kind, dto.DiscountKind.Value);
        }

        [Theory]
        [InlineData(false, 150, 1000, true, 0)] // more than is left to settle: an error
        [InlineData(false, 80, 50, false, 1)]   // more than the sale's value: only a warning
        [InlineData(true, 150, 50, false, 0)]   // settled positions are not checked
        public void SettlementValidationTellsErrorsFromWarnings(bool settled, int amount, int saleGross, bool hasErrors, int warnings)
        {
            const string position = "<AdvanceInvoiceSettlementPosition><IsSettled>{0}</IsSettled><ForSettlementAmount>100</ForSettlementAmount>"
                + "<SettlementAmount>{1}</SettlementAmount><SalePositionValueGross>{2}</SalePositionValueGross></AdvanceInvoiceSettlementPosition>";
            // The first position is always valid (10 of 100 left to settle, sale worth 100), so
            // only the second can produce messages, which is why every XPath must end at position
            // [2].
            var data = XDocument.Parse("<AdvanceInvoiceSettlement><ValueGross>1000</ValueGross><SettlementAmount>10</SettlementAmount><AdvancePositions>"
                + string.Format(position, "false", 10, 100) + string.Format(position, settled ? "true" : "false", amount, saleGross)
                + "</AdvancePositions></AdvanceInvoiceSettlement>");

            // Validation is addressed at the root path, so the engine has to pick the settlement
            // service out of the three it holds.
            var result = engine.ExecuteOperation(new ExecuteOperationArgs("/AdvanceInvoiceSettlement", "Validation", data));

            Assert.Equal(hasErrors, result.HasErrors);
            Assert.Equal(warnings, result.Messages.Count(m => m.Severity == MessageSeverity.Warning));
            Assert.All(result.Messages, m => Assert.EndsWith("/AdvanceInvoiceSettlementPosition[2]/SettlementAmount", m.XPath));
        }

        [Theory]
        [InlineData("SelectAll", true)]
        [InlineData("UnselectAll", false)]
        public void SelectingAllMarksEveryPosition(string operation, bool selected)
        {
            // One position starts unselected and one selected, so each operation changes exactly
            // one value and leaves the other as it was.
            var data = XDocument.Parse("<PositionsRemainingQuantity><Positions>"
                + "<PositionRemainingQuantity><IsSelected>false</IsSelected></PositionRemainingQuantity>"
                + "<PositionRemainingQuantity><IsSelected>true</IsSelected></PositionRemainingQuantity>"
                + "</Positions></PositionsRemainingQuantity>");

            var result = engine.ExecuteOperation(new ExecuteOperationArgs("/PositionsRemainingQuantity/Positions", operation, data));

            Assert.False(result.HasErrors);
            // The result data comes back as an XDocument; each IsSelected is read as a bool and
            // must equal the requested state.
            Assert.Equal(new[] { selected, selected }, ((XDocument)result.ResultData).Descendants("IsSelected").Select(e => (bool)e));
        }
    }
}

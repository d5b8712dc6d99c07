/*
 * A sale-position DTO that adds VAT, export, advance-invoice and foreign-order relation fields to
 * the base sale position. It merges its own property names with the base list, builds an instance
 * from a position of a sale document, and copies chosen properties into a new instance by
 * reflection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using PrilaDex.Dimensioning.Services.Model;
using PrilaDex.Common.Metadata.API.Services;
using static PrilaDex.Common.Metadata.API.Services.LightDataRow;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Handel.BusinessLayer.BackEnds;
using PrilaDex.Handel.BusinessLayer.Bo.Backend;
using PrilaDex.Handel.BusinessLayer.Holding;
using PrilaDex.Handel.BusinessLayer.Trade;
using PrilaDex.Subjects.Interfaces.Metadata.DTO;


namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    public class SalePositionLight : SaleBasePositionLight
    {
        /// <summary>
        /// Names of the scalar properties declared here; Props joins them with the base list so
        /// callers can ask for them by name.
        /// </summary>
        protected static readonly string[] LocalProps =
        {
            "JPK_V7",
            "VatUE",
            "ServiceExport",
            "DomesticVatRateId",
            "ForSettlement",
            "RelatedForeignOrderPositionId",
            "RelatedForeignOrderPositionIdForSalePosition",
            "RelatedForeignOrderIdForSalePosition",
            "RelatedPositionIdForDropdown",
            "AdvanceInvoiceValueGross",
            "AdvanceInvoiceSettlementValueGross",
            "IsOssService",
            "ExchangeRate"
        };

        public string JPK_V7 { get; set; }
        public bool VatUE { get; set; }
        public bool ServiceExport { get; set; }
        public int DomesticVatRateId { get; set; }
        public decimal ForSettlement { get; set; }
        public int RelatedForeignOrderPositionId { get; set; }
        public int RelatedForeignOrderPositionIdForSalePosition { get; set; }
        public int RelatedForeignOrderIdForSalePosition { get; set; }
        public int RelatedPositionIdForDropdown { get; set; }
        public System.Collections.Generic.List<RelationZpLight> RelationsZp { get; set; }
        public System.Collections.Generic.List<AdvanceInvoiceSettlementPositionLight> AdvanceInvoiceSettlementPositions { get; set; }
        public decimal? AdvanceInvoiceValueGross { get; set; }
        public decimal? AdvanceInvoiceSettlementValueGross { get; set; }
        public bool IsOssService { get; set; }
        public decimal ExchangeRate { get; set; }
        public List<RelatedOrderPositionLight> RelatedOrderPositions { get; set; }


        new public static string[] Props
        {
            // The merge runs again on each read of Props.
            get { return LightDataRow.MergeProps(LocalProps, SaleBasePositionLight.Props); }
        }

        new public static SalePositionLight Create(SaleDocument doc, SalePosition position, string[] properties)
        {
            // The position number is one-based, while the document's position list is indexed from
            // zero, so position 1 reads item 0.
            return doc.DocumentPositions.GetItem<SalePositionLight>(((MetadataDTOWrapper)position).Position.Value - 1, properties);
        }

        public SalePositionLight Copy(string[] props)
        {
            var copy = new SalePositionLight();

            // Only public properties whose names appear in props are copied, matched by exact
            // case-sensitive name; names with no matching property are skipped, and a name listed
            // twice still copies once.
            foreach (var propertyInfo in GetType().GetProperties().Where(x => props.Contains(x.Name)).ToArray())
            {
                var getMethod = propertyInfo.GetGetMethod();
                var setMethod = propertyInfo.GetSetMethod();
                var value = getMethod.Invoke(this, null);
                // Values are assigned as they are, so a list property ends up pointing to the same
                // list in both objects.
                setMethod.Invoke(copy, new object[] { value });
            }

            return copy ;
        }
    }
}

using System;
using System.Collections.Generic;
using DevExpress.Xpo;
using PrilaDex.Manufacturing.Common.Interfaces;

namespace PrilaDex.Manufacturing.Common.Services.AdditionalField
{
    /// <summary>
    /// The product classifications (analytic dimensions) of a Handel item, as the item card, the order's
    /// labels and the item list print them: one field a classification marked active in
    /// MF.vMFProductClassificationDef, named by its caption (else its name), valued from the item's row in
    /// SSCommon.ProductClassification (the CDim_ column, or its _Val title column for dictionary kinds).
    /// </summary>
    public static class ProductClassification
    {
        const string ProductElementKind = "E9BD9EFF-1D12-46A5-94AE-56A4805AF519";

        public static List<IAdditionalField> GetClassifications(Session session, int hmid)
        {
            var fields = new List<IAdditionalField>();
            var captions = new List<string>();
            var columns = new List<string>();
            var definitions = session.ExecuteQuery("SELECT Classifications, Caption, Dictionary FROM [MF].[vMFProductClassificationDef] WHERE Active = 1");
            foreach (var row in definitions.ResultSet[0].Rows)
            {
                var name = Convert.ToString(row.Values[0]);
                var caption = Convert.ToString(row.Values[1]);
                captions.Add(string.IsNullOrEmpty(caption) ? name : caption);
                columns.Add("[CDim_" + name.Replace(' ', '#').Replace("]", "]]") + (Convert.ToBoolean(row.Values[2]) ? "_Val]" : "]"));
            }
            if (columns.Count == 0)
                return fields;

            var values = session.ExecuteQuery(
                "SELECT " + string.Join(",", columns) + " FROM SSCommon.ProductClassification " +
                "LEFT OUTER JOIN SSCommon.STElements ON STElements.ElementId = ProductClassification.ElementId " +
                "RIGHT OUTER JOIN HM.TW ON SSCommon.STElements.Shortcut = HM.TW.kod " +
                "INNER JOIN SSCommon.STElementKinds ON SSCommon.STElementKinds.ElementKindId = SSCommon.STElements.ElementKindId AND SSCommon.STElementKinds.Guid = '" + ProductElementKind + "' " +
                "WHERE TW.id = @p0", new object[] { hmid });
            foreach (var row in values.ResultSet[0].Rows)
                for (var i = 0; i < captions.Count; i++)
                    fields.Add(new AdditionalFieldData(captions[i], Convert.ToString(row.Values[i])));
            return fields;
        }
    }
}

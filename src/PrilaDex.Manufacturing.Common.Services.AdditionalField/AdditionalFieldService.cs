using System.Data;
using System.Data.SqlClient;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraLayout;

namespace PrilaDex.Manufacturing.Common.Services.AdditionalField
{
    /// <summary>
    /// Puts the additional fields (of orders, technology cards, plans) on a document window: the caption of a
    /// field's layout item and the values of a list field, read with the field's own query.
    /// </summary>
    public static class AdditionalFieldService
    {
        /// <summary>
        /// The caption the field's layout item shows: the stored caption trimmed; the whole caption stays as
        /// the item's customization text.
        /// </summary>
        public static string PrepareCaption(string caption, ref LayoutControlItem item)
        {
            item.CustomizationFormText = caption;
            return (caption ?? string.Empty).Trim();
        }

        /// <summary>
        /// Fills a list field's editor with the rows of its query (ListDataSource) run on the connection:
        /// the first column is the value kept, the second (or the first when it is alone) the text shown.
        /// </summary>
        public static void LoadLookupFromQuery(ref LookUpEdit edit, string query, SqlConnection connection)
        {
            var table = new DataTable();
            using (var adapter = new SqlDataAdapter(query, connection))
                adapter.Fill(table);
            edit.Properties.DataSource = table;
            edit.Properties.ValueMember = table.Columns[0].ColumnName;
            edit.Properties.DisplayMember = table.Columns[table.Columns.Count > 1 ? 1 : 0].ColumnName;
            edit.Properties.Columns.Clear();
            edit.Properties.Columns.Add(new LookUpColumnInfo(edit.Properties.DisplayMember));
        }
    }
}

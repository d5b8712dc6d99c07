/*
 * Copies query results to the clipboard as tab-separated text. ReadDataTable fetches a DataTable
 * from the queryable source. Copy2Clipboard writes a header line from the caption list, then one
 * line per row, cleaning each value and applying an optional format. Subclasses can override
 * ReadDataTable to supply the table another way.
 */
using DevExpress.Xpf.Grid;
using PrilaDex.Common.Interfaces.CardIndex;
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Windows;

namespace PrilaDex.Common.Controls.Helpers
{
    public class CardIndexClipboardCopier : ICardIndexClipboardCopier
    {
        protected ICardIndexQueryableSource queryableSource;
        /// <summary>
        /// Starting capacity for the result StringBuilder; it must not be negative, because
        /// StringBuilder rejects a negative capacity.
        /// </summary>
        private int textInitialCapacity = -1;


        public CardIndexClipboardCopier(ICardIndexQueryableSource queryableSource, int textInitialCapacity)
        {
            this.queryableSource = queryableSource;
            this.textInitialCapacity = textInitialCapacity;
        }

        /// <summary>
        /// ColumnHeaders, Columns and ColumnFormats are read by the same index, and the table's
        /// columns are taken in that order, so the three arrays must line up; every field, headers
        /// included, ends with a tab.
        /// </summary>
        public void Copy2Clipboard(RawDataUseParameters rawDataUseParameters)
        {
            DataTable dt = ReadDataTable(rawDataUseParameters);

            StringBuilder rtn = new StringBuilder(textInitialCapacity);

            // Per column: whether it is numeric and what replaces an empty value
            List<Tuple<bool, object>> columnDefaults = new List<Tuple<bool, object>>();

            // Create header
            {
                StringBuilder row = new StringBuilder();
                for (int i = 0; i < rawDataUseParameters.ColumnHeaders.Length; i++)
                {
                    row.Append($"{rawDataUseParameters.ColumnHeaders[i]}\t");

                    Type columnType = dt.Columns[i].DataType;
                    if (GridColumnTypeHelper.IsNumericType(columnType))
                    {
                        // For a numeric value type, Activator returns its zero, for example 0 for
                        // int or 0m for decimal, so empty cells copy as 0; otherwise they copy as
                        // empty text.
                        object nullValue = rawDataUseParameters.UseExportDefaultNumericValueInsteadOfNull
                            ? Activator.CreateInstance(columnType)
                            : string.Empty;
                        columnDefaults.Add(new Tuple<bool, object>(true, nullValue));
                    }
                    else
                    {
                        columnDefaults.Add(new Tuple<bool, object>(false, string.Empty));
                    }
                }

                rtn.AppendLine(row.ToString());
            }

            // Create content
            foreach (DataRow dr in dt.Rows)
            {
                StringBuilder row = new StringBuilder(256);

                for (int i = 0; i < rawDataUseParameters.Columns.Length; i++)
                {
                    var value = dr[rawDataUseParameters.Columns[i]];

                    if (value is DBNull)
                    {
                        value = columnDefaults[i].Item2;
                    }
                    else if (columnDefaults[i].Item1)
                    {
                        value = value.ToString().Trim();
                    }
                    else if (value.GetType() == typeof(string))
                    {
                        // Removes carriage returns and turns line feeds into spaces so a cell
                        // cannot split its row; for example "a\r\nb" becomes "a b".
                        value = value.ToString().Replace("\r", "").Replace("\n", " ");
                    }

                    row.Append(string.IsNullOrEmpty(rawDataUseParameters.ColumnFormats[i]) ? $"{value}\t" : string.Format(rawDataUseParameters.ColumnFormats[i], value) + "\t");
                }

                rtn.AppendLine(row.ToString());
            }

            // Clipboard access in WPF requires an STA thread, normally the UI thread.
            Clipboard.SetText(rtn.ToString());
        }

        protected virtual DataTable ReadDataTable(RawDataUseParameters rawDataUseParameters)
        {
            return queryableSource.GetDataTable(
                rawDataUseParameters.Columns,
                rawDataUseParameters.Where,
                rawDataUseParameters.ColumnsToSort,
                rawDataUseParameters.ColumnsSortedDescending);
        }
    }
}

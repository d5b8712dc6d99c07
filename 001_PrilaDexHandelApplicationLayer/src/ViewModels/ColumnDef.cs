/*
 * Plain data holder describing one column: its field name, header text, field type or type name,
 * and a dimension guid.
 */
using System;

namespace PrilaDex.Handel.ApplicationLayer.ViewModels
{
    public class ColumnDef
    {
        public string FieldName { get; set; }
        public string Header { get; set; }
        public Type FieldType { get; set; }
        public String FieldTypeName { get; set; }
        public string DimensionGuid { get; set; }
    }
}

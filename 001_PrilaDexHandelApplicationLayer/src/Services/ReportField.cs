/*
 * A plain data holder for one report field: its name, its .NET type and the label shown for it.
 */
using System;

namespace PrilaDex.Handel.ApplicationLayer.Services
{
    public class ReportField
    {
        public ReportField() { }

        public string FieldName { get; set; }
        public Type FieldType { get; set; }
        public string DisplayName { get; set; }
    }
}

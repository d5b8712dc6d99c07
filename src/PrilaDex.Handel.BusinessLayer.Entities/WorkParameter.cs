// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
using System;

namespace PrilaDex.Handel.BusinessLayer.Entities
{
    /// <summary>
    /// A work parameter: its stored values (HM.WorkParameters) and, on a definition, the
    /// description, default and options that the definitions graph gives it.
    /// </summary>
    public class WorkParameter
    {
        public int Id { get; set; }
        public int IdZZ { get; set; }
        public double NumericValue { get; set; }
        public DateTime? DateValue { get; set; }
        public string TextValue { get; set; }
        public string Description { get; set; }
        public string DefaultValue { get; set; }
        public string Label { get; set; }
        public string Options { get; set; }
        public short Type { get; set; }
    }
}

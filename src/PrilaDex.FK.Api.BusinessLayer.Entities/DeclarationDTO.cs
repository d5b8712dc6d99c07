using System;

namespace PrilaDex.FK.Api.BusinessLayer.Entities
{
    /// <summary>Header of a stored declaration: kind, form template, period, whether it corrects another.</summary>
    public class DeclarationDTO
    {
        public int Id { get; set; }
        public string DeclarationType { get; set; }
        public string Template { get; set; }
        public DateTime Period { get; set; }
        public DateTime PeriodDate { get; set; }
        public bool IsCorrection { get; set; }
    }
}

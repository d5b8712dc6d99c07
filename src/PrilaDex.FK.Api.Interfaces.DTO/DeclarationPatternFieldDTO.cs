namespace PrilaDex.FK.Api.Interfaces.DTO
{
    /// <summary>A field of a declaration pattern: its kind, extended properties and attribute bits.</summary>
    public class DeclarationPatternFieldDTO
    {
        private const int FlagEDPWarning = 0x40;
        private const int FlagNoEDP = 0x8000;

        public int DeclarationId { get; set; }
        public int FieldNumber { get; set; }
        /// <summary>A FieldType value.</summary>
        public int Type { get; set; }
        public string ExtendedProperties { get; set; }
        public int Attribute { get; set; }

        /// <summary>EDP entries may not be applied to the field (attribute bit 0x8000).</summary>
        public bool IsNoEDP => (Attribute & FlagNoEDP) == FlagNoEDP;

        /// <summary>Applying EDP entries to the field raises a warning (attribute bit 0x40).</summary>
        public bool ShouldWarn => (Attribute & FlagEDPWarning) == FlagEDPWarning;
    }
}

namespace PrilaDex.FK.Api.Interfaces.Enums
{
    /// <summary>Kind of a field of a declaration pattern (DeclarationPatternFieldDTO.Type).</summary>
    public enum FieldType
    {
        Text = 0,
        EDPPosition = 1,
        Calculated = 2
    }

    /// <summary>The pattern field kinds as the numbers DeclarationPatternFieldDTO.Type holds.</summary>
    public static class DeclarationFieldType
    {
        /// <summary>A field that takes a value, so EDP entries may be applied to it.</summary>
        public const int Value = (int)FieldType.EDPPosition;
    }
}

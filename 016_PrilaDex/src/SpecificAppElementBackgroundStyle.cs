namespace PrilaDex
{
    /// <summary>
    /// How an element's background is painted.
    /// </summary>
    public enum SpecificAppElementBackgroundStyle
    {
        /// <summary>
        /// Określony kolor tła.
        /// </summary>
        solid,

        /// <summary>
        /// Określony obrazek tła. Jeżeli przekazana wartość będzie pusta, to zostanie zastosowane zdefiniowane tło w stylu "solid".
        /// </summary>
        image
    }
}

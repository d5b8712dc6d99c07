namespace PrilaDex.Manufacturing.Common.Interfaces
{
    /// <summary>A named value printed on labels and reports (additional field, analytic dimension).</summary>
    public interface IAdditionalField
    {
        /// <summary>Caption of the field.</summary>
        string Nazwa { get; set; }
        /// <summary>The value as text.</summary>
        string Wartosc { get; set; }
    }
}

namespace Symfonia.MF.Reports.Models.AdditionalField
{
    /// <summary>A named value shown with an order (an additional field, a product classification).</summary>
    public interface IAdditionalField
    {
        string Nazwa { get; set; }

        string Wartosc { get; set; }
    }

    public class AdditionalFieldData : IAdditionalField
    {
        public AdditionalFieldData()
        {
        }

        public AdditionalFieldData(string nazwa, string wartosc)
        {
            Nazwa = nazwa;
            Wartosc = wartosc;
        }

        public string Nazwa { get; set; }

        public string Wartosc { get; set; }
    }
}

using PrilaDex.Manufacturing.Common.Interfaces;

namespace PrilaDex.Manufacturing.Common.Services.AdditionalField
{
    /// <summary>One additional field (caption and value) as the label and report data carry it.</summary>
    public class AdditionalFieldData : IAdditionalField
    {
        public AdditionalFieldData() { }

        public AdditionalFieldData(string nazwa, string wartosc)
        {
            Nazwa = nazwa;
            Wartosc = wartosc;
        }

        public string Nazwa { get; set; }
        public string Wartosc { get; set; }
    }
}

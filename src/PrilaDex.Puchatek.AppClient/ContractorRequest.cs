namespace PrilaDex.Puchatek.AppClient
{
    /// <summary>
    /// A contractor as it is registered with the document exchange portal (TypeMapper fills it
    /// from the program's contractor).
    /// </summary>
    public class ContractorRequest
    {
        public string NIP { get; set; }
        public string FriendlyName { get; set; }
        public string Email { get; set; }
        /// <summary>Whether the contractor is a natural person.</summary>
        public bool Individual { get; set; }
        public string City { get; set; }
        public string FlatNo { get; set; }
        public string PostCode { get; set; }
        public string Street { get; set; }
        public string StreetNo { get; set; }
    }
}

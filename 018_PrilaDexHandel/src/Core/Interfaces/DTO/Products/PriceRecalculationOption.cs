namespace PrilaDex.Handel.Core.Interfaces.DTO.Products
{
    public class PriceRecalculationOption
    {
        /// <summary>
        /// Id
        /// </summary>
        public short Id { get; set; }
        /// <summary>
        /// Skrót
        /// </summary>
        public string Shortcut { get; set; }
        /// <summary>
        /// Opis
        /// </summary>
        public string Description { get; set; }
        /// <summary>
        /// Czy aktywny
        /// </summary>
        public bool Active { get; set; }
    }
}

namespace PrilaDex.Handel.Core.Interfaces.DTO.Products
{
    public class PKWiUCode
    {
        /// <summary>
        /// Id
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Kod PKWiU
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

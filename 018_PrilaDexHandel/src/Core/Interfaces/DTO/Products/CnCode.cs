namespace PrilaDex.Handel.Core.Interfaces.DTO.Products
{
    public class CnCode
    {
        /// <summary>
        /// Id
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Kod CN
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

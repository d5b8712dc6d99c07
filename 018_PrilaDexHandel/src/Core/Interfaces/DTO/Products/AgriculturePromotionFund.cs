namespace PrilaDex.Handel.Core.Interfaces.DTO.Products
{
    public class AgriculturePromotionFund
    {
        /// <summary>
        /// Id
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Numer KRUS
        /// </summary>
        public string Shortcut { get; set; }

        /// <summary>
        /// Nazwa producenta
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Czy aktywny
        /// </summary>
        public bool Active { get; set; }
    }
}

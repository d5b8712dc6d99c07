namespace PrilaDex.Handel.Interfaces.DTO.Contractors
{
    /// <summary>
    /// Kliasa informująca o uprawatnienia do modyfikacji produktow dla kontrahenta
    /// </summary>
    public class ContractorProductsEditPermissionInfo
    {
        /// <summary>
        /// Id dostawcy
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Pozwolenie na negocjacje cen towarów
        /// </summary>
        public bool ProductsPriceNegotiationAllowed { get; set; }
    }
}

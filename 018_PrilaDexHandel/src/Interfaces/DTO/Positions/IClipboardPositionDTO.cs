namespace PrilaDex.Handel.Interfaces.DTO.Positions
{
    /// <summary>
    /// Pozycja schowka na pozycjach dokumentu handlowego
    /// </summary>
    public interface IClipboardPositionDTO
    {
        /// <summary>
        /// Id Produktu
        /// </summary>
        int ProductId { get; set; }
        /// <summary>
        /// Id Produktu nadrzędnego
        /// </summary>
        int? ParentProductId { get; set; }
        /// <summary>
        /// Opis produktu nadrzędnego
        /// </summary>
        string ParentDescription { get; set; }
        /// <summary>
        /// Id pozycji nadrzędnej
        /// </summary>
        int ParentId { get; set; }
        /// <summary>
        /// Id dla noda w tree
        /// </summary>
        int NodeId { get; set; }
        /// <summary>
        /// Status elementu zestawu
        /// </summary>
        SetElementStatus SetElementStatus { get; set; }
        /// <summary>
        /// Description, quantity and unit are copied with the position so that it can be pasted
        /// back into a document.
        /// </summary>
        string Description { get; set; }
        decimal Quantity { get; set; }
        string UnitOfMeasurement { get; set; }
        PositionType PositionType { get; set; }
        /// <summary>
        /// 1 - nie można edytować zestawu
        /// 0 - można edytować 
        /// </summary>
        bool NoEditOfSet { get; set; }
    }
}

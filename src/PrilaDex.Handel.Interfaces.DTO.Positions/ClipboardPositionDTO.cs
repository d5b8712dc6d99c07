// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers (BasePositionsDataOperationServiceWithGui) and IClipboardPositionDTO.
namespace PrilaDex.Handel.Interfaces.DTO.Positions
{
    /// <summary>A document position copied to the clipboard, in the form IClipboardPositionDTO describes.</summary>
    public class ClipboardPositionDTO : IClipboardPositionDTO
    {
        public ClipboardPositionDTO(int productId, int parentId, int? parentProductId, string parentDescription, int nodeId,
            SetElementStatus setElementStatus, string description, decimal quantity, string unitOfMeasurement,
            PositionType positionType, bool noEditOfSet)
        {
            ProductId = productId;
            ParentId = parentId;
            ParentProductId = parentProductId;
            ParentDescription = parentDescription;
            NodeId = nodeId;
            SetElementStatus = setElementStatus;
            Description = description;
            Quantity = quantity;
            UnitOfMeasurement = unitOfMeasurement;
            PositionType = positionType;
            NoEditOfSet = noEditOfSet;
        }

        public int ProductId { get; set; }
        public int? ParentProductId { get; set; }
        public string ParentDescription { get; set; }
        public int ParentId { get; set; }
        public int NodeId { get; set; }
        public SetElementStatus SetElementStatus { get; set; }
        public string Description { get; set; }
        public decimal Quantity { get; set; }
        public string UnitOfMeasurement { get; set; }
        public PositionType PositionType { get; set; }
        public bool NoEditOfSet { get; set; }
    }
}

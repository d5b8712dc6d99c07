// The sale side of OOSetterService (IOOSetterService.ChangeOO for sale documents), which the part's
// SaleBasePositionsDataOperationService calls: it hands on to the class's own SetOO / UnsetOO by the line's flag.
using PrilaDex.Handel.Interfaces.Metadata.DTO;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons
{
    public partial class OOSetterService
    {
        public void ChangeOO(SaleBaseDocument document, SaleBasePosition position)
        {
            if (position.OO.Value)
            {
                SetOO(document, position);
            }
            else
            {
                UnsetOO(document, position);
            }
        }
    }
}

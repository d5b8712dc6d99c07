/*
 * Checks whether a position's quantity may change and returns the limit through an out parameter.
 */
using System.Windows.Media.Media3D;
using PrilaDex.Handel.Interfaces.Metadata.DTO;

namespace PrilaDex.Handel.Interfaces.Metadata.Services
{
    public interface IPositionQuantityChangeService
    {
        bool CanChangePositionQuantity(BaseDocument baseDocument, BasePosition position, out decimal quantityLimit);
    }
}

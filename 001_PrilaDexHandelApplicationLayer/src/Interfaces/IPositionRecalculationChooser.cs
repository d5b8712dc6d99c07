/*
 * Decides, from a recalculation context and the positions' context, whether article positions
 * should be recalculated.
 */
using PrilaDex.Handel.BusinessLayer.Enums;

namespace PrilaDex.Handel.ApplicationLayer.Interfaces
{
    public interface IPositionRecalculationChooser<PositionT>
        where PositionT : class, IDocumentPositionViewModel
    {
        bool ShouldRecalculateArticlePositions(RecalculateContext context, IPositionRecalculationContext<PositionT> positionRecalculationContext);
    }
}

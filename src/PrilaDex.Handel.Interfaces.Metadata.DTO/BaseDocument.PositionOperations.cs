// The bracket 001's BasePositionsDataOperationServiceWithGui puts around adding many lines at once (paste,
// product sets): Begin/End may nest; the document is inside a batch of line operations while the depth is above 0.
namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    public partial class BaseDocument
    {
        private int positionOperationsDepth;

        public bool IsInPositionOperations => positionOperationsDepth > 0;

        public void BeginPositionOperations() => positionOperationsDepth++;

        public void EndPositionOperations()
        {
            if (positionOperationsDepth > 0)
            {
                positionOperationsDepth--;
            }
        }
    }
}

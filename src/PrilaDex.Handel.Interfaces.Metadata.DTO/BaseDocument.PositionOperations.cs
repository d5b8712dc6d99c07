// The bracket 001's BasePositionsDataOperationServiceWithGui puts around adding many lines at once (paste,
// product sets): Begin/End may nest (the depth of the open brackets).
namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    public partial class BaseDocument
    {
        private int positionOperationsDepth;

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

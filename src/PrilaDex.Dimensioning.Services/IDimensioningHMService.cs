namespace PrilaDex.Dimensioning.Services
{
    /// <summary>
    /// Dimensioning (analytic dimensions) of the documents of one kind of the trade module.
    /// </summary>
    public interface IDimensioningHMService
    {
        void CopyDimensionsFromBaseDocument(int documentId, int userId, int? baseDocumentId, string bindToken);

        void OverwriteMpkWithDefaultValue(int documentId, int userId, int departmentId);

        void UpdateDocumentItems(int documentId);

        DimensionValidationResults ValidateDocumentItems(int documentId);
    }
}

using PrilaDex.FK.Api.DAL.Sage50.ITG;

namespace PrilaDex.FK.Api.ApplicationLayer.Server.Services
{
    /// <summary>The COM session the documents are read through (the other half of the class is in part 006).</summary>
    public partial class AccountingDocumentExportImportService
    {
        private readonly ITGInitializer itgInitializer;
    }
}

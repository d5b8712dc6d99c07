/*
 * Contract that says whether metadata is used as new forms, either for a named form or for sale
 * documents.
 */
namespace PrilaDex.Handel.Interfaces.Repositories
{
    public interface IIniFileSettingsRepository
    {
        bool UseMetadataAsNewForms(string formName);

        bool UseMetadataAsNewFormsForSaleDocument();
    }
}

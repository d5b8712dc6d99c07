/*
 * Reads and saves a user's HTML preview settings object.
 */
namespace PrilaDex.Common.Business.Interfaces.HtmlPreview.Repositories
{
    public interface IHtmlPreviewUserSettingsRepository
    {
        HtmlPreviewUserSettings Read();

        void Save(HtmlPreviewUserSettings ob);
    }
}

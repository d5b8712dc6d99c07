/*
 * Handles a BasUpdateInfoEx update notice.
 */
using PrilaDex.App.Interfaces.BasUpdate;

namespace PrilaDex.FK.Api.Interfaces.Services
{
    public interface IBasUpdateService
    {
        void OnBasUpdateUklady(BasUpdateInfoEx infoEx);
    }
}

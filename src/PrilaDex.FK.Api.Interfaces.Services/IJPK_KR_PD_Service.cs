/*
 * Contract to check and update JPK settings for a year and a deleted arrangement.
 */
namespace PrilaDex.FK.Api.Interfaces.Services
{
    public interface IJPK_KR_PD_Service
    {
        void CheckAndUpdateJPKSettings(int yearId, int deletedArrangementId);
    }
}

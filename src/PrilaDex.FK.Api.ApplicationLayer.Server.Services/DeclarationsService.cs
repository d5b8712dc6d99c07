using PrilaDex.FK.Api.BusinessLayer.Enums;

namespace PrilaDex.FK.Api.ApplicationLayer.Server.Services
{
    public static class DeclarationsService
    {
        /// <summary>The declaration kind of its stored number.</summary>
        public static DeclarationType GetDeclarationType(int declarationType)
        {
            return (DeclarationType)declarationType;
        }
    }
}

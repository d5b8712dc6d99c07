using System;
using Symfonia.Common.Defs;

namespace Symfonia.Common.Licencing
{
    /// <summary>
    /// Online licensing. The licence server is an outside service that is not reachable from this
    /// installation, so it answers as a server that holds no licence: no module functionality is
    /// available, no demo licence is safe, and every licence check fails.
    /// </summary>
    public static class FOnlineLicencing
    {
        public class OnlineLicencingManager
        {
            /// <summary>Asks the licence server again; the answer stays "no licence".</summary>
            public IResult RefreshLicence() => CheckModuleLicenceState(null, null, false);
        }

        public static OnlineLicencingManager LicencingManager { get; } = new OnlineLicencingManager();

        public static bool IsModuleFunctionalityAvailable(string moduleId, string functionality) => false;

        public static int? GetModuleFunctionalityIntValueInt(string moduleId, string functionality, string valueName) => null;

        public static bool IsDemoLicenceSafe() => false;

        public static LicenceEventType GetModuleLicenceState(string moduleId) => LicenceEventType.UnknownLicence;

        /// <summary>The module's licence from the licence server: none (null).</summary>
        public static PrilaDex.OnlineLicencing.Interfaces.Entities.Licence GetModuleLicence(string moduleId) => null;

        public static IResult CheckModuleLicenceState(string licence, string moduleName, bool checkUsersCount)
            => new CResult("FOnlineLicencing.CheckModuleLicenceState")
                .Add(new UnauthorizedAccessException(SCTUtility.FormatString("Brak licencji modułu {0}: serwer licencji nie potwierdził licencji.", moduleName)));
    }
}

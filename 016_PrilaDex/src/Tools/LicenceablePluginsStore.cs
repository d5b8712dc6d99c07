using Symfonia.Common.Defs;
using Symfonia.Common.Licencing;
using System.Collections.Generic;

namespace PrilaDex.Tools
{
    /// <summary>
    /// Klasa służąca l żywczego utrwalania w ramach sesji informacji związanych z licencjami użytkowych na funkcjonowaniu Pluginów
    /// </summary>
    public static class LicenceablePluginsStore
    {
        #region Public
        #region LicencingInformationStorage
        /// <summary>
        /// Utrwala przekazaną w argumencie metody <paramref name="licence"/> informację o licencji anby móc ją pobrać w innym czasie
        /// służy to również temu, aby Plugin nie musiał mytać użytkownika za każdym razem gdy pojawi się potrzeba sprawdzenia licencji
        /// </summary>
        /// <param name="licence">Infomracja o licencji która powinna byćz możliwością odczytu w czasie ruty tej sesji</param>
        public static void StoreLicencingInfo(ILicence licence)
        {
            // Nothing is stored when no session is open, so the getters below will then return
            // null and the plugin has to ask again.
            if(FCommonServer.CurrentSessionOpened)
            {
                // The number and the code sit under two fixed keys in the session, so they are
                // always overwritten and cleared together.
                FCommonServer.CurrentSession[LicenceNumberId] = licence.LicenceNumber;
                FCommonServer.CurrentSession[ActivationCodeId] = licence.ActivationCode;
            }
        }

        /// <summary>
        /// Zwraca informację o numerze licencji utrwalonej w czasie tej sesji (jeżeli taka istnieje, jeżeli nie to null)
        /// </summary>
        /// <returns>MNumer utrwalonej licencji albo null</returns>
        public static string GetStoredLicenceNumber()
        {
            // A closed session reads as null, the same as a licence that was never stored.
            if(FCommonServer.CurrentSessionOpened)
                return FCommonServer.CurrentSession.GetData<string>(LicenceNumberId);
            return null;
        }

        /// <summary>
        /// Zwraca informację o kodzie aktywacji utrwalonym w czasie tej sesji (jeżeli taki istnieje, jeżeli nie to null)
        /// </summary>
        /// <returns>Kod aktywacji utrwalonej licencji albo null</returns>
        public static string GetStoredActivationCode()
        {
            if (FCommonServer.CurrentSessionOpened)
                return FCommonServer.CurrentSession.GetData<string>(ActivationCodeId);
            return null;
        }

        /// <summary>
        /// Usuwa infomrację o utrwalonej licencji na cas tej sesji
        /// </summary>
        public static void ClearedStoredLicence()
        {
            if (FCommonServer.CurrentSessionOpened)
            {
                // Both keys are removed so no half of an old licence is left behind for the
                // getters.
                FCommonServer.CurrentSession.Remove(LicenceNumberId);
                FCommonServer.CurrentSession.Remove(ActivationCodeId);
            }
        }
        #endregion LicencingInformationStorage
        #endregion Public

        #region Private
        /// <summary>
        /// These identifiers are the session keys; changing one makes values stored under the old
        /// key unreachable.
        /// </summary>
        private static string LicenceNumberId = "96BB62ED-7842-40df-BE7A-4EBF3EF41D55";
        private static string ActivationCodeId = "C9796FCF-36B1-49d2-8645-AC5A51DD50AC";
        #endregion Private
    }
}

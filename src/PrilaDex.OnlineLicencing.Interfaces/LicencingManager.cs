using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.OnlineLicencing.Interfaces.Entities;
using PrilaDex.OnlineLicencing.Interfaces.Enums;
using Symfonia.Common.Licencing;

namespace PrilaDex.OnlineLicencing.Interfaces
{
    /// <summary>
    /// The licences of the program: those that FLicencing holds for the modules' prefixes (it holds
    /// one only for a verified licence key). A module without one has no licence and no functionality.
    /// With the online licencing on, a module's licence is the licence server's, whose functionalities
    /// go by the codes the modules ask for ("MAG_WAL", "Powiadomienia" ...); an offline licence has
    /// only its four switches.
    /// </summary>
    public class LicencingManager : ILicencingManager
    {
        public LicenceData GetLicenceData(LicenceSource source)
        {
            CResultVerify(FLicencing.GetLicences(true, (FilterItems)null, out List<ILicence> licences));
            var data = new LicenceData();
            data.Licences.Items.AddRange(licences.Select(ToLicence));
            return data;
        }

        /// <summary>The module's licence; null when the module has none.</summary>
        public Licence GetModuleLicence(string moduleLicenceCode)
        {
            if (Symfonia.Common.Application.FTemporaryOnlineLicencing.Settings.Online)
                return FOnlineLicencing.GetModuleLicence(moduleLicenceCode);
            CResultVerify(FLicencing.GetRegisteredLicenceByPrefix(moduleLicenceCode, out ILicence licence));
            return licence == null ? null : ToLicence(licence);
        }

        /// <summary>Refused: no licence service is reachable from here to register with.</summary>
        public void SendRegistration(RegistrationData registrationData) =>
            throw new InvalidOperationException("Nie można wysłać rejestracji licencji: brak połączenia z usługą licencji.");

        private static Licence ToLicence(ILicence l)
        {
            var licence = new Licence { Module = l.Prefix, Prefix = l.Prefix, LicenceNumber = l.LicenceNumber, Kind = KindName(l.Kind) };
            var switches = new[] { l.Przelacznik1, l.Przelacznik2, l.Przelacznik3, l.Przelacznik4 };
            for (int i = 0; i < switches.Length; i++)
                licence.Functionalities.Add(new Entities.Functionality
                {
                    Code = "Przelacznik" + (i + 1),
                    Enabled = switches[i] && !l.Expired,
                    ValidTo = l.ValidTo ?? DateTime.MaxValue,
                });
            return licence;
        }

        /// <summary>The kind as the online licences name it ("Seryjna", "Proforma" ...: 008 and 022 read these names).</summary>
        private static string KindName(KindOfLicence kind)
        {
            switch (kind)
            {
                case KindOfLicence.LicenceDemo: return "Demo";
                case KindOfLicence.LicenceEducation: return "Edukacyjna";
                case KindOfLicence.LicenceFinal: case KindOfLicence.LicenceFinalOld: return "Seryjna";
                case KindOfLicence.LicenceBeta: return "Beta";
                case KindOfLicence.LicenceDeveloper: return "Developerska";
                case KindOfLicence.Trial: return "Próbna";
                case KindOfLicence.Proforma: return "Proforma";
                default: return null;
            }
        }

        private static void CResultVerify(Symfonia.Common.Defs.IResult result)
        {
            if (!result.Success)
                throw new InvalidOperationException(result.ToString());
        }
    }
}

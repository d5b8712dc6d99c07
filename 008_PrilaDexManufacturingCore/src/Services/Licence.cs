/*
 * Reports whether optional functions of the module are licensed and what kind of licence is held.
 * Every property first checks FTemporaryOnlineLicencing.Settings.Online. When it is set, the
 * property asks FOnlineLicencing about a named feature or the module licence. Otherwise it looks
 * up the registered licence by module code plus prefix and reads either one of its Przelacznik
 * flags or its Kind. The offline lookups write into the one shared static field, so that field
 * holds whatever the last offline read found.
 */
using PrilaDex.Manufacturing.Module;
using Symfonia.Common.Application;
using Symfonia.Common.Licencing;

namespace PrilaDex.Manufacturing.Core.Services
{
    public static class Licence
    {
        /// <summary>
        /// Each offline property read overwrites this field through the out argument before using
        /// it, so its earlier value never affects a result.
        /// </summary>
        private static ILicence licence = null;

        /// <summary>
        /// Online it checks the feature 'API_scripting'; offline it reads Przelacznik4. It is false
        /// when no licence is registered.
        /// </summary>
        public static bool IsScriptingRegistered
        {
            get
            {
                if (FTemporaryOnlineLicencing.Settings.Online)
                {
                    return FOnlineLicencing.IsModuleFunctionalityAvailable(Module.Defs.ModuleCode + "", "API_scripting");
                }
                else
                {
                    FLicencing.GetRegisteredLicenceByPrefix(Module.Defs.ModuleCode + Module.Defs.ModulePrefix, out licence);
                    if (licence != null)
                    {
                        if (licence.Przelacznik4) return true;
                    }

                    return false;
                }
            }
        }

        /// <summary>
        /// Online it checks 'API_WindowControls'; offline it reads Przelacznik3.
        /// </summary>
        public static bool IsWindowControlsRegistered
        {
            get
            {
                if (FTemporaryOnlineLicencing.Settings.Online)
                {
                    return FOnlineLicencing.IsModuleFunctionalityAvailable(Module.Defs.ModuleCode + "", "API_WindowControls");
                }
                else
                {
                    FLicencing.GetRegisteredLicenceByPrefix(Module.Defs.ModuleCode + Module.Defs.ModulePrefix, out licence);
                    if (licence != null)
                    {
                        if (licence.Przelacznik3) return true;
                    }

                    return false;
                }
            }
        }

        /// <summary>
        /// Online it checks 'Harmonogr'; offline it reads Przelacznik2.
        /// </summary>
        public static bool IsScheduleRegistered
        {
            get
            {
                if (FTemporaryOnlineLicencing.Settings.Online)
                {
                    return FOnlineLicencing.IsModuleFunctionalityAvailable(Module.Defs.ModuleCode + "", "Harmonogr");
                }
                else
                {
                    FLicencing.GetRegisteredLicenceByPrefix(Module.Defs.ModuleCode + Module.Defs.ModulePrefix, out licence);
                    if (licence != null)
                    {
                        if (licence.Przelacznik2) return true;
                    }

                    return false;
                }
            }
        }

        /// <summary>
        /// Online it checks 'KreatRap'; offline it reads Przelacznik1.
        /// </summary>
        public static bool IsReportDesignerRegistered
        {
            get
            {
                if (FTemporaryOnlineLicencing.Settings.Online)
                {
                    return FOnlineLicencing.IsModuleFunctionalityAvailable(Module.Defs.ModuleCode + "", "KreatRap");
                }
                else
                {
                    FLicencing.GetRegisteredLicenceByPrefix(Module.Defs.ModuleCode + Module.Defs.ModulePrefix, out licence);
                    if (licence != null)
                    {
                        if (licence.Przelacznik1) return true;
                    }

                    return false;
                }
            }
        }

        /// <summary>
        /// Online, the licence's Kind text is mapped to KindOfLicence, for example 'Seryjna' to
        /// Full and 'Próbna' to Trial. The switch matches exact, case-sensitive text, so 'seryjna'
        /// or any unlisted value, like a missing licence, gives default(KindOfLicence). Offline,
        /// the registered licence's Kind is returned as it is, with the same default when no
        /// licence is found.
        /// </summary>
        public static KindOfLicence LicenseKind
        {
            get
            {
                if (FTemporaryOnlineLicencing.Settings.Online)
                {
                    var license = FOnlineLicencing.GetModuleLicence(Module.Defs.ModuleCode);
                    if (license == null) return default(KindOfLicence);
                    switch (license.Kind)
                    {
                        case "Demo": return KindOfLicence.Demo;
                        case "Edukacyjna": return KindOfLicence.Educational;
                        case "Seryjna": return KindOfLicence.Full;
                        case "Beta": return KindOfLicence.Beta;
                        case "Developerska": return KindOfLicence.Developer;
                        case "Próbna": return KindOfLicence.Trial;
                        case "Proforma": return KindOfLicence.Proforma;
                    }
                    return default(KindOfLicence);
                }
                else
                {
                    FLicencing.GetRegisteredLicenceByPrefix(Module.Defs.ModuleCode + Module.Defs.ModulePrefix, out licence);
                    if (licence != null)
                    {
                        return licence.Kind;
                    }
                    return default(KindOfLicence);
                }
            }
        }
    }
}

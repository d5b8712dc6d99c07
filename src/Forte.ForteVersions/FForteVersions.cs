using System;

namespace Forte.ForteVersions
{
    /// <summary>
    /// Versions of the ERP system releases that modules register as supported (see
    /// Symfonia.Common.DAL.FModulesVersions). Numbers follow the release numbering of
    /// PrilaDex.Tools.UpgradeVersionManager: release year less 2000, then ten times the update
    /// (2020.2 is 20.20); an "a" release adds one to the update part.
    /// </summary>
    public static class FForteVersions
    {
        public static readonly Version SystemVersion_LorvomexERP_2018_a = new Version(18, 1);
        public static readonly Version SystemVersion_Sage50c_2018_1 = new Version(18, 10);
        public static readonly Version SystemVersion_LorvomexERP_2018_1_a = new Version(18, 11);
        public static readonly Version SystemVersion_LorvomexERP_KIP_2018_2a = new Version(18, 21);
        public static readonly Version SystemVersion_LorvomexERP_KIP_2019_a = new Version(19, 1);
        public static readonly Version SystemVersion_LorvomexERP_KIP_2019_1 = new Version(19, 10);
        public static readonly Version SystemVersion_LorvomexERP_KIP_2020 = new Version(20, 0);
        public static readonly Version SystemVersion_LorvomexERP_KIP_2020_1 = new Version(20, 10);
        public static readonly Version SystemVersion_LorvomexERP_2020_2 = new Version(20, 20);
    }
}

using System;
using System.Collections.Generic;
using System.Reflection;
using Symfonia.Common.Defs;

namespace PrilaDex.Tools{
    /// <summary>
    /// Obsługa wersjonowania poszczególnych wersji modelu obiektowego. Przeznaczony do obsługi właściwej aktualizacji baz danych z wersji systemu na wersję systemu
    /// </summary>
    public static class UpgradeVersionManager
    {
        #region private attributes
        /// <summary>
        /// Shared instances returned by the properties below; several properties return the same
        /// instance, which makes those releases one step in the upgrade path.
        /// </summary>
        static SystemVersion _sv110   = new SystemVersion(new Version(11, 0));
        static SystemVersion _sv120   = new SystemVersion(new Version(12, 0));
        static SystemVersion _sv121   = new SystemVersion(new Version(12, 10));
        static SystemVersion _sv122   = new SystemVersion(new Version(12, 20));
        static SystemVersion _sv130   = new SystemVersion(new Version(13, 0));
        static SystemVersion _sv134   = new SystemVersion(new Version(13, 40));
        static SystemVersion _sv135   = new SystemVersion(new Version(13, 50));
        static SystemVersion _sv136   = new SystemVersion(new Version(13, 60));
        static SystemVersion _sv137   = new SystemVersion(new Version(13, 70));
        static SystemVersion _sv138   = new SystemVersion(new Version(13, 80));
        static SystemVersion _sv139   = new SystemVersion(new Version(13, 90));
        static SystemVersion _sv140   = new SystemVersion(new Version(14, 0));
        static SystemVersion _sv141   = new SystemVersion(new Version(14, 10));
        static SystemVersion _sv142   = new SystemVersion(new Version(14, 20));
        static SystemVersion _sv143   = new SystemVersion(new Version(14, 30));
        static SystemVersion _sv144   = new SystemVersion(new Version(14, 40));
        static SystemVersion _sv190   = new SystemVersion(new Version(19, 0));
        static SystemVersion _sv191   = new SystemVersion(new Version(19, 1));
        static SystemVersion _sv1910  = new SystemVersion(new Version(19, 10));
        static SystemVersion _sv1914  = new SystemVersion(new Version(19, 14));
        static SystemVersion _sv1920  = new SystemVersion(new Version(19, 20));
        static SystemVersion _sv2020  = new SystemVersion(new Version(20, 0));
        static SystemVersion _sv20201 = new SystemVersion(new Version(20, 10));
        static SystemVersion _sv20202 = new SystemVersion(new Version(20, 20));
        static SystemVersion _sv202031 = new SystemVersion(new Version(20, 31));
        static SystemVersion _sv20204 = new SystemVersion(new Version(20, 40));
        static SystemVersion _sv20205 = new SystemVersion(new Version(20, 50));
        static SystemVersion _sv2021 = new SystemVersion(new Version(21, 0));
        static SystemVersion _sv20211 = new SystemVersion(new Version(21, 1));
        static SystemVersion _sv20212 = new SystemVersion(new Version(21, 2));
        static SystemVersion _sv20213 = new SystemVersion(new Version(21, 3));
        static SystemVersion _sv2022EDS = new SystemVersion(new Version(22, 0));
        static SystemVersion _sv2023 = new SystemVersion(new Version(23, 0));
        static SystemVersion _sv2024 = new SystemVersion(new Version(24, 0));
        static SystemVersion _sv2024_1 = new SystemVersion(new Version(24, 10));
        static SystemVersion _sv2024_2 = new SystemVersion(new Version(24, 20));
        static SystemVersion _sv2025 = new SystemVersion(new Version(25, 0));
        static SystemVersion _sv2025_1 = new SystemVersion(new Version(25, 10));
        /// <summary>
        /// _current is set by the initializer on the next line, so SystemVersion_Nearest always
        /// equals SystemVersion_SymERP_2025_2 (25.20).
        /// </summary>
        static SystemVersion _current;
        /// <summary>
        /// Declared after _current and before _hierarchy; static initializers run in text order, so
        /// moving these below _hierarchy would put nulls in the list.
        /// </summary>
        static SystemVersion _sv2025_2 = _current = new SystemVersion(new Version(25, 20));
        #endregion

        /// <summary>
        /// Ordered path that database upgrades walk. Order must ascend. Properties mapped to the
        /// same instance appear as consecutive equal entries, e.g. three entries of 13.90.
        /// </summary>
        static List<SystemVersion> _hierarchy = new List<SystemVersion>() 
        { 
            SystemVersionForFirstUpgrade, 
            SystemVersionForte_2012, 
            SystemVersionEDS_2012_1, 
            SystemVersionEDM_2012, 
            SystemVersionForte_2012A, 
            SystemVersionEDS_2013, 
            SystemVersionEDS_2013_1, 
            SystemVersionEDS_2013_1a, 
            SystemVersion_EDM_2013_Forte_2013, 
            SystemVersion_Forte_2013_1, 
            SystemVersion_Forte_2014, 
            SystemVersion_EDS_2014, 
            SystemVersion_Forte_2014a, 
            SystemVersion_EDM_2014, 
            SystemVersion_Forte_2014b, 
            SystemVersion_SymERP_2014_1, 
            SystemVersion_SymERP_EDS_2015, 
            SystemVersion_SymERP_2015b, 
            SystemVersion_SymERP_2015c_EDS_2015_1, 
            SystemVersion_EDS_2016, 
            SystemVersion_SymERP_2016, 
            SystemVersion_SymERP_2016_c, 
            SystemVersion_SymERP_2016_1, 
            SystemVersion_SymERP_2016_1a, 
            SystemVersion_SymERP_2017, 
            SystemVersion_SymERP_KIP_2018, 
            SystemVersion_SymERP_2018_a, 
            SystemVersion_SymERP_KIP_2018_b,
            SystemVersion_SymERP_KIP_50c_2018_1a, 
            SystemVersion_SymERP_KIP_2018_2,
            SystemVersion_SymERP_KIP_2019,
            SystemVersion_SymERP_KIP_2019a,
            SystemVersion_EDS_2019A,
            SystemVersion_EDS_2019B,
            SystemVersion_SymERP_KIP_2019_1,
            SystemVersion_SymERP_KIP_2019_1d,
            SystemVersion_SymERP_KIP_2019_2,
            SystemVersion_SymERP_KIP_2020,
            SystemVersion_SymERP_KIP_2020_1,
            SystemVersion_SymERP_2020_2,
            SystemVersion_SymERP_2020_4,
            SystemVersion_SymERP_2020_5,
            SystemVersion_SymERP_2021,
            SystemVersion_SymERP_2021_1,
            SystemVersion_SymERP_2021_2,
            SystemVersion_SymERP_2021_3,
            SystemVersion_SymERP_2022,
            SystemVersion_SymERP_2023,
            SystemVersion_SymERP_2024,
            SystemVersion_SymERP_2024_1,
            SystemVersion_SymERP_2024_2,
            SystemVersion_SymERP_2025,
            SystemVersion_SymERP_2025_1,
            SystemVersion_Nearest
        };

        /// <summary>
        /// Pierwsza dostępna wersja
        /// </summary>
        public static SystemVersion SystemVersionForFirstUpgrade { get { return new SystemVersion(new Version(1, 0, 0, 0)); } }

        /// <summary>
        /// Wersja systemu Forte 2012
        /// </summary>
        public static SystemVersion SystemVersionForte_2012 { get { return _sv110; } }

        /// <summary>
        /// Wersja systemu EDS 2012-1
        /// </summary>
        public static SystemVersion SystemVersionEDS_2012_1 { get { return _sv120; } }

        /// <summary>
        /// Wersja systemu EDM 2012
        /// </summary>
        public static SystemVersion SystemVersionEDM_2012 { get { return _sv121; } }

        /// <summary>
        /// Wersja systemu Forte 2012A
        /// </summary>
        public static SystemVersion SystemVersionForte_2012A { get { return _sv122; } }
        /// <summary>
        /// Wersja systemu EDS 2013
        /// </summary>
        public static SystemVersion SystemVersionEDS_2013 { get { return _sv130; } }

        /// <summary>
        /// Wersja systemu EDS 2013.1
        /// </summary>
        public static SystemVersion SystemVersionEDS_2013_1 { get { return _sv134; } }

        /// <summary>
        /// Wersja systemu EDS 2013.1a/Forte_2013_a
        /// </summary>
        public static SystemVersion SystemVersionEDS_2013_1a { get { return _sv135; } }

        /// <summary>
        /// Wersja systemu EDM 2013 + Forte 2013_b
        /// </summary>
        public static SystemVersion SystemVersion_EDM_2013_Forte_2013 { get { return _sv136; } }

        /// <summary>
        /// Wersja systemu Forte 2013 ver 1
        /// </summary>
        public static SystemVersion SystemVersion_Forte_2013_1 { get { return _sv137; } }

        /// <summary>
        /// Wersja systemu Forte 2014
        /// </summary>
        public static SystemVersion SystemVersion_Forte_2014 { get { return _sv138; } }

        /// <summary>
        /// Wersja systemu EDS 2014
        /// </summary>
        public static SystemVersion SystemVersion_EDS_2014 { get { return _sv139; } }

        /// <summary>
        /// Wersja systemu Forte 2014 a
        /// </summary>
        public static SystemVersion SystemVersion_Forte_2014a { get { return _sv139; } }

        /// <summary>
        /// Wersja systemu EDM 2014
        /// </summary>
        public static SystemVersion SystemVersion_EDM_2014 { get { return _sv139; } }

        /// <summary>
        /// Wersja systemu Forte 2014 b
        /// </summary>
        public static SystemVersion SystemVersion_Forte_2014b { get { return _sv140; } }


        /// <summary>
        /// Wersja systemu SymERP 2014.1
        /// </summary>
        public static SystemVersion SystemVersion_SymERP_2014_1 { get { return _sv141; } }


        /// <summary>
        /// Nowa struktura bazodanowa dostępna dla modułów wielobazodanowych 
        /// </summary>
        public static SystemVersion SystemVersion_SymERP_EDS_2015 { get { return _sv142; } }

        /// <summary>
        /// Wersja systemu SymErp 2015 b
        /// </summary>
        public static SystemVersion SystemVersion_SymERP_2015b { get { return _sv143; } }


        /// <summary>
        /// Wersja systemu SymErp EDS 2015c, EDM 3.9.6
        /// </summary>
        public static SystemVersion SystemVersion_SymERP_2015c_EDS_2015_1 { get { return _sv144; } }

        /// <summary>
        /// Wersja systemu SymErp EDS 2016, equals to <see cref="SystemVersion_SymERP_2016"/>
        /// </summary>
        public static SystemVersion SystemVersion_EDS_2016 { get { return _sv144; } }

        /// <summary>
        /// Wersja systemu SymErp 2016
        /// </summary>
        public static SystemVersion SystemVersion_SymERP_2016 { get { return _sv144; } }

        /// <summary>
        /// Wersja systemu SymErp 2016c
        /// </summary>
        public static SystemVersion SystemVersion_SymERP_2016_c { get { return _sv144; } }


        /// <summary>
        /// Wersja systemu SymErp 2016.1
        /// </summary>
        public static SystemVersion SystemVersion_SymERP_2016_1 { get { return _sv144; } }

        /// <summary>
        /// Wersja systemu SymErp 2016.1a, EDS2016.1a
        /// </summary>
        public static SystemVersion SystemVersion_SymERP_2016_1a { get { return _sv144; } }

        /// <summary>
        /// Wersja systemu SymErp 2017
        /// </summary>
        public static SystemVersion SystemVersion_SymERP_2017 { get { return _sv144; } }

        /// <summary>
        /// Wersja systemu SymErp EDS 2017
        /// </summary>
        public static SystemVersion SystemVersion_EDS_2017 { get { return _sv144; } }
        /// <summary>
        /// Wersja systemu SymErp EDS 2017.1
        /// </summary>
        public static SystemVersion SystemVersion_EDS_2017_1 { get{ return _sv144; } }
        /// <summary>
        /// Wersja systemu SymErp EDM 4.3 i EDS 2018 - trzy nowe funkcje model.wchO, wchO.Dostepny i lstWchO8
        /// </summary>
        public static SystemVersion SystemVersion_EDS_2018 { get{ return _sv144; } }
        

        /// <summary>
        /// Wersja systemu SymErp EDS 2019
        /// </summary>
        public static SystemVersion SystemVersion_EDS_2019 { get { return _sv190; } }

        /// <summary>
        /// Wersja systemu SymErp EDS 2019 A
        /// </summary>
        public static SystemVersion SystemVersion_EDS_2019A { get { return _sv191; } }

        /// <summary>
        /// Wersja systemu SymErp EDS 2019 B
        /// </summary>
        public static SystemVersion SystemVersion_EDS_2019B { get { return _sv191; } }

        /// <summary>
        /// Wersja systemu SymErp EDS 2020
        /// </summary>
        public static SystemVersion SystemVersion_EDS_2020 { get { return _sv2020; } }

        /// <summary>
        /// Wersja systemu SymErp EDS 2020.1
        /// </summary>
        public static SystemVersion SystemVersion_EDS_2020_1 { get { return _sv20201; } }

        /// <summary>
        /// Wersja systemu SymErp EDS 2020.2
        /// </summary>
        public static SystemVersion SystemVersion_EDS_2020_2 { get { return _sv20202; } }

        /// <summary>
        /// Wersja systemu SymErp EDS 2020.31
        /// </summary>
        public static SystemVersion SystemVersion_EDS_2020_31 { get { return _sv202031; } }

        /// <summary>
        /// Wersja systemu SymErp EDS 2021
        /// </summary>
        public static SystemVersion SystemVersion_EDS_2021 { get { return _sv2021; } }

        /// <summary>
        /// Wersja systemu SymErp EDM 4.4, EDS 2021A
        /// </summary>
        public static SystemVersion SystemVersion_EDS_2021A { get { return _sv20211; } }
        /// <summary>
        /// Shares the 22.0 instance with SystemVersion_SymERP_2022.
        /// </summary>
        public static SystemVersion SystemVersion_EDS_2022 { get { return _sv2022EDS; } }

        /// <summary>
        /// Wersja systemu SymErp KIP 2018
        /// </summary>
        public static SystemVersion SystemVersion_SymERP_KIP_2018 { get { return _sv144; } }

        /// <summary>
        /// Wersja systemu SymErp a 2018
        /// </summary>
        public static SystemVersion SystemVersion_SymERP_2018_a { get { return _sv144; } }

        /// <summary>
        /// Wersja systemu SymErp KIP 2018 b
        /// </summary>
        public static SystemVersion SystemVersion_SymERP_KIP_2018_b { get { return _sv144; } }

        /// <summary>
        /// Wersja systemu SymErp KIP 50c 2018 1a
        /// </summary>
        public static SystemVersion SystemVersion_SymERP_KIP_50c_2018_1a { get { return _sv144; } }

        /// <summary>
        /// Wersja systemu SymErp KIP 2018 2
        /// </summary>
        public static SystemVersion SystemVersion_SymERP_KIP_2018_2 { get { return _sv144; } }

        /// <summary>
        /// Wersja systemu SymErp KIP 2019
        /// </summary>
        public static SystemVersion SystemVersion_SymERP_KIP_2019 { get { return _sv190; } }

        /// <summary>
        /// Wersja systemu SymErp KIP 2019a
        /// </summary>
        public static SystemVersion SystemVersion_SymERP_KIP_2019a { get { return _sv190; } }

        /// <summary>
        /// Wersja systemu SymErp KIP 2019.1
        /// </summary>
        public static SystemVersion SystemVersion_SymERP_KIP_2019_1 { get { return _sv1910; } }

        /// <summary>
        /// Wersja systemu SymErp KIP 2019.1d
        /// </summary>
        public static SystemVersion SystemVersion_SymERP_KIP_2019_1d { get { return _sv1914; } }


        /// <summary>
        /// Wersja systemu SymErp KIP 2019.2
        /// </summary>
        public static SystemVersion SystemVersion_SymERP_KIP_2019_2 { get { return _sv1920; } }

        /// <summary>
        /// Wersja systemu SymErp KIP 2020
        /// </summary>
        public static SystemVersion SystemVersion_SymERP_KIP_2020 { get { return _sv2020; } }

        /// <summary>
        /// Wersja systemu SymErp KIP 2020.1
        /// </summary>
        public static SystemVersion SystemVersion_SymERP_KIP_2020_1 { get { return _sv20201; } }

        /// <summary>
        /// Wersja systemu SymErp 2020.2
        /// </summary>
        public static SystemVersion SystemVersion_SymERP_2020_2 { get { return _sv20202; } }

        /// <summary>
        /// Wersja systemu SymErp 2020.4
        /// </summary>
        public static SystemVersion SystemVersion_SymERP_2020_4 { get { return _sv20204; } }

        /// <summary>
        /// Wersja systemu SymErp 2020.5
        /// </summary>
        public static SystemVersion SystemVersion_SymERP_2020_5 { get { return _sv20205; } }

        /// <summary>
        /// Wersja systemu SymErp 2021
        /// </summary>
        public static SystemVersion SystemVersion_SymERP_2021 { get { return _sv2021; } }

        /// <summary>
        /// Wersja systemu SymErp 2021.1
        /// </summary>
        public static SystemVersion SystemVersion_SymERP_2021_1 { get { return _sv20211; } }

        /// <summary>
        /// Wersja systemu SymErp 2021.2
        /// </summary>
        public static SystemVersion SystemVersion_SymERP_2021_2 { get { return _sv20212; } }

        /// <summary>
        /// Wersja systemu SymErp 2021.3
        /// </summary>
        public static SystemVersion SystemVersion_SymERP_2021_3 { get { return _sv20213; } }

        /// <summary>
        /// Wersja systemu SymErp 2022
        /// </summary>
        public static SystemVersion SystemVersion_SymERP_2022 { get => _sv2022EDS; }

        /// <summary>
        /// Wersja systemu SymErp 2023
        /// </summary>
        public static SystemVersion SystemVersion_SymERP_2023 { get => _sv2023; }

        /// <summary>
        /// Wersja systemu SymErp 2024
        /// </summary>
        public static SystemVersion SystemVersion_SymERP_2024 { get => _sv2024; }

        /// <summary>
        /// Wersja systemu SymErp 2024.1
        /// </summary>
        public static SystemVersion SystemVersion_SymERP_2024_1 { get => _sv2024_1; }

        /// <summary>
        /// Wersja systemu SymErp 2024.2
        /// </summary>
        public static SystemVersion SystemVersion_SymERP_2024_2 { get => _sv2024_2; }

        /// <summary>
        /// 2025_2 itself is not in the hierarchy; it is reached through SystemVersion_Nearest,
        /// which is the same instance.
        /// </summary>
        public static SystemVersion SystemVersion_SymERP_2025 { get => _sv2025; }
        public static SystemVersion SystemVersion_SymERP_2025_1 { get => _sv2025_1; }
        public static SystemVersion SystemVersion_SymERP_2025_2 { get => _sv2025_2; }

        /// <summary>
        /// Wersja systemu najbliższa bieżącej wersji kompilacji
        /// </summary>
        public static SystemVersion SystemVersion_Nearest { get => _current; }

        /// <summary>
        /// Per-session store created on first access under the type name, so registrations are
        /// separate for each server session.
        /// </summary>
        static UpgradeVersionManagerSessionData SessionData
        {
            get
            {
                string sessionKey = typeof(UpgradeVersionManager).Name;
                UpgradeVersionManagerSessionData localData = FCommonServer.CurrentSession.GetData<UpgradeVersionManagerSessionData>(sessionKey);
                if (localData == null)
                {
                    localData = new UpgradeVersionManagerSessionData();
                    FCommonServer.CurrentSession[sessionKey] = localData;
                }
                return localData;
            }
        }

        class UpgradeVersionManagerSessionData
        {
            List<ApplicationVersion> versions;

            public UpgradeVersionManagerSessionData()
            {
                versions = new List<ApplicationVersion>();
            }

            /// <summary>
            /// Throws on a second registration equal by ApplicationId, Version and UpgradeFrom; the
            /// message ends in a colon with nothing after it.
            /// </summary>
            public void RegisterApplicationVersion(ApplicationVersion versionToRegister)
            {
                List<ApplicationVersion> apps = versions.FindAll(delegate(ApplicationVersion ver) { return ver.Equals(versionToRegister); });
                if (apps.Count > 0)
                {
                    throw new Exception("Rejestrowana wersja aplikacji została już wcześniej zarejestrowana:");
                }
                versions.Add(versionToRegister);
            }

            /// <summary>
            /// Matches on id and version only and returns the first match, or null if none.
            /// </summary>
            public ApplicationVersion GetRegisteredVersion(Guid applicationIdentifier, Version applicationVersion)
            {
                List<ApplicationVersion> apps = versions.FindAll(delegate(ApplicationVersion ver) { return ver.ApplicationId.Equals(applicationIdentifier) && ver.Version.Equals(applicationVersion); });
                if (apps != null && apps.Count > 0)
                    return apps[0];

                return null;
            }
        }
        #region static methods


        internal static void RegisterApplicationVersion(ApplicationVersion versionToRegister)
        {
            SessionData.RegisterApplicationVersion(versionToRegister);
        }

        /// <summary>
        /// Zwraca wersję aplikacji zarejestrowaną pod podanym identyfikatorem i wersją
        /// </summary>
        /// <param name="applicationIdentifier">Identyfikatro aplikacji</param>
        /// <param name="applicationVersion">Wersja aplikacji</param>
        /// <returns></returns>
        public static ApplicationVersion GetRegisteredVersion(Guid applicationIdentifier, Version applicationVersion)
        {
            return SessionData.GetRegisteredVersion(applicationIdentifier, applicationVersion);
        }

        /// <summary>
        /// Returns entries after the first match of upgradeFromVersion up to and including
        /// upgradeToVersion. With from 14.30 and to 14.40 the result is one 14.40. From excluded,
        /// to included. Stops at the first entry equal to to, even before from has been found, so a
        /// target at or below the source gives an empty list; an unknown source also gives an empty
        /// list.
        /// </summary>
        internal static List<SystemVersion> GetVersionsForUpgrade(SystemVersion upgradeToVersion, SystemVersion upgradeFromVersion)
        {
            List<SystemVersion> result = new List<SystemVersion>();
                        
            bool startUpgradePath = false;
            foreach (SystemVersion ver in _hierarchy)
            {
                if (startUpgradePath)
                {
                    result.Add(ver);
                }

                // Checked after adding, so the target is included; checked before the start test,
                // so from equal to to yields nothing.
                if (ver.Equals(upgradeToVersion))
                {
                    break;
                }

                // Equality is by Version value, so the first of several equal entries starts the
                // path and the later duplicates are added as steps.
                if (!startUpgradePath && ver.Equals(upgradeFromVersion))
                {
                    startUpgradePath = true;                   
                }
            }        
            return result;
        }

        static Version _GetCurrentVersion()
        {
            Assembly currentAssembly = typeof(UpgradeVersionManager).Assembly;
            if (currentAssembly != null)
            {
                AssemblyName currentName = currentAssembly.GetName();
                if (currentName != null)
                    return currentName.Version;
            }
            return new System.Version(1, 0, 0, 0);
        }
        #endregion
    }
    #region support classes

    /// <summary>
    /// Wersja systemu
    /// </summary>
    public sealed class SystemVersion : OneElementContainer<Version>, IEquatable<SystemVersion>
    {
        /// <summary>
        /// Wersja systemu
        /// </summary>
        public Version Version { get { return Param1; } }

        /// <summary>
        /// Konstruktor inicjujący obiekt
        /// </summary>
        /// <param name="version">Wersja systemu</param>
        public SystemVersion(Version version) : base(version) { }

        #region IEquatable<SystemVersion> Members

        /// <summary>
        /// Metoda z interfejsu IEquatable, służy do porównania wersji systemu z inną wersją
        /// </summary>
        /// <param name="other">Wersja systemu SystemVersion</param>
        /// <returns>Wartość logiczna określająca czy obiekt jest taki sam</returns>
        public bool Equals(SystemVersion other)
        {
            // Compares Version values, so distinct instances with the same numbers are equal; a
            // null other throws.
            return this.Version.Equals(other.Version);
        }

        #endregion
    }

    /// <summary>
    /// Wersja aplikacji
    /// </summary>
    public sealed class ApplicationVersion : FourElementContainer<Guid, Version, SystemVersion, ApplicationVersion>, IEquatable<ApplicationVersion>
    {
        /// <summary>
        /// Id aplikacji
        /// </summary>
        public Guid ApplicationId { get { return Param1; } }
        
        /// <summary>
        /// Wersja aplikacji
        /// </summary>
        public Version Version { get { return Param2; } }
        
        /// <summary>
        /// Wersja systemu
        /// </summary>
        public SystemVersion System { get { return Param3; } }
        
        /// <summary>
        /// Wersja aplikacji z której można dokonać aktualizacji
        /// </summary>
        public ApplicationVersion UpgradeFrom { get { return Param4; } }

        /// <summary>
        /// Konstruktor inicjujący obiekt ApplicationVersion
        /// </summary>
        /// <param name="appIdentifier">Id aplikacji</param>
        /// <param name="appVersion">Wersja aplikacji</param>
        /// <param name="systemVersion">Wersja systemu</param>
        /// <param name="directUpgradeVersion">Wersja aplikacji z której można dokonać aktualizacji</param>
        public ApplicationVersion(Guid appIdentifier, Version appVersion, SystemVersion systemVersion, ApplicationVersion directUpgradeVersion) :
            base(appIdentifier, appVersion, systemVersion, directUpgradeVersion)
        {
            // Version and System are required; UpgradeFrom may be null to mark the first version
            // of an application.
            if (this.Version == null) throw new Exception("Brak wersji aplikacji");
            if (this.System == null) throw new Exception("Brak wersji systemu");
        }

        #region IEquatable<ApplicationVersion> Members

        /// <summary>
        /// Porównanie obiektu ApplicationVersion
        /// </summary>
        /// <param name="other">Obiekt ApplicationVersion</param>
        /// <returns>Wartość logiczna określająca czy obiekt jest taki sam</returns>
        public bool Equals(ApplicationVersion other)
        {
            // Compares id, version and the whole UpgradeFrom chain recursively; System is not
            // compared.
            return (other != null) && (this.ApplicationId.Equals(other.ApplicationId) && this.Version.Equals(other.Version) && ((this.UpgradeFrom == null && other.UpgradeFrom == null) || 
                    ((this.UpgradeFrom != null && other.UpgradeFrom != null) &&  this.UpgradeFrom.Equals(other.UpgradeFrom)))); 
        }
        #endregion

        /// <summary>
        /// Pobiera listę wersji systemu do aktualizacji
        /// </summary>
        /// <param name="starting">Wersja aplikacji, od której zaczyna się aktualizacja</param>
        /// <returns>Lista wersji systemu do aktualizacji</returns>
        public IEnumerable<SystemVersion> GetSystemVersionToUpgrade(ApplicationVersion starting)
        {
            List<SystemVersion> resultVersions = new List<SystemVersion>();
            if(this.UpgradeFrom != null)
            {
                if(!this.UpgradeFrom.Equals(starting) && starting != null)
                    resultVersions.AddRange(this.UpgradeFrom.GetSystemVersionToUpgrade(starting));
                resultVersions.AddRange(UpgradeVersionManager.GetVersionsForUpgrade(this.System, this.UpgradeFrom.System));
            }
            return resultVersions;
        }
    }

    
    #endregion

    /// <summary>
    /// Collects schema validation events into one result: warnings as SCTWarning, errors as
    /// XmlException.
    /// </summary>
    public class ValidateXmlResult
    {
        CResult result;


        public ValidateXmlResult()
        {
            result = new CResult("ValidateXmlResult");          
        }

        /// <summary>
        /// Handler for XmlReaderSettings.ValidationEventHandler; validation continues after each
        /// event instead of throwing.
        /// </summary>
        public void Validate(object sender, System.Xml.Schema.ValidationEventArgs args)
        {
            switch (args.Severity)
            {
                case System.Xml.Schema.XmlSeverityType.Warning:
                    result.Add(new SCTWarning(args.Message));
                    break;

                case System.Xml.Schema.XmlSeverityType.Error:
                    result.Add(new System.Xml.XmlException(args.Message));
                    break;
            }
        }

        public IResult Result
        {
            get { return result; }
        }
    }

}

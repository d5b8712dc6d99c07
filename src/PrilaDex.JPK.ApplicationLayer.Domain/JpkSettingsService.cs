using System;
using System.IO;
using System.Xml.Serialization;

namespace PrilaDex.JPK.ApplicationLayer.Domain
{
    /// <summary>Settings of the JPK reports application: the folder its reports are kept in.</summary>
    public class JpkSettings
    {
        public string DocumentsPath { get; set; }

        /// <summary>The tax gateway the reports go to (the test gateway unless set otherwise).</summary>
        public PrilaDex.ElectronicTaxDeclarations.GateType Gate { get; set; } = PrilaDex.ElectronicTaxDeclarations.GateType.Test;

        /// <summary>The gateway of the user's saved settings.</summary>
        public static PrilaDex.ElectronicTaxDeclarations.GateType GateType => new JpkSettingsService().ReadSettings().Gate;
    }

    /// <summary>
    /// Reads the JPK reports application's settings, kept (by that application) per user as XML in
    /// %APPDATA%\PrilaDex\JPK\JpkSettings.xml; the defaults put the reports in Documents\JPK.
    /// </summary>
    public class JpkSettingsService
    {
        private readonly string _settingsFile;

        public JpkSettingsService()
            : this(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "PrilaDex", "JPK", "JpkSettings.xml"))
        {
        }

        public JpkSettingsService(string settingsFile)
        {
            _settingsFile = settingsFile;
        }

        /// <summary>The saved settings, or the defaults when none were saved.</summary>
        public JpkSettings ReadSettings()
        {
            if (!File.Exists(_settingsFile))
                return GetDefaultSettings();
            using (var stream = File.OpenRead(_settingsFile))
                return (JpkSettings)new XmlSerializer(typeof(JpkSettings)).Deserialize(stream);
        }

        public JpkSettings GetDefaultSettings()
        {
            return new JpkSettings
            {
                DocumentsPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "JPK")
            };
        }
    }
}

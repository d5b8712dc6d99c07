using System;

namespace PrilaDex.DocumentsSystem
{
    /// <summary>
    /// Wersja pluginu systemu dokumentów wraz z wersją, z której możliwa jest bezpośrednia aktualizacja
    /// (łańcuch DirectUpgradeFrom, przechodzony przy aktualizacji zasobów).
    /// </summary>
    [Serializable]
    public sealed class PluginVersion : IEquatable<PluginVersion>
    {
        public PluginVersion(Version version)
            : this(version, null)
        {
        }

        public PluginVersion(Version version, PluginVersion directUpgradeFrom)
        {
            if (version == null) throw new ArgumentNullException("version");
            Version = version;
            DirectUpgradeFrom = directUpgradeFrom;
        }

        public Version Version { get; }

        public PluginVersion DirectUpgradeFrom { get; }

        public bool Equals(PluginVersion other)
        {
            return other != null && Version.Equals(other.Version);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as PluginVersion);
        }

        public override int GetHashCode()
        {
            return Version.GetHashCode();
        }

        public override string ToString()
        {
            return Version.ToString();
        }

        /// <summary>The version number itself, as the plugin lists show it.</summary>
        public Version CurrentVersion => Version;
    }
}

using System;
using System.Configuration;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Unity;

namespace Symfonia.Common.Defs
{
    /// <summary>The environment the program runs in: its client id and its folders.</summary>
    public static class FEnvironment
    {
        public class CommonsData
        {
            /// <summary>The id of the client program ("ClientId" setting; the process name without one).</summary>
            public string ClientId => ConfigurationManager.AppSettings["ClientId"] ?? System.Diagnostics.Process.GetCurrentProcess().ProcessName;
        }

        public class PathsData
        {
            /// <summary>The folder of data shared by all users of the computer.</summary>
            public string AllUsersAppDataPathWithCommons =>
                Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "PrilaDex", "Commons");

            /// <summary>The folder of the named settings of the logged Windows user.</summary>
            public string ConfigurationAppSettingsPath(string name) =>
                Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "PrilaDex", "Config", name);
        }

        public static CommonsData Commons { get; } = new CommonsData();
        public static PathsData Paths { get; } = new PathsData();
    }

    /// <summary>The container of the program's services, set by the program at its start.</summary>
    public static class FServiceLocator
    {
        public static IUnityContainer Current { get; set; }

        public static bool IsSet => Current != null;

        public static T GetInstance<T>()
        {
            if (Current == null) throw new InvalidOperationException("Nie ustawiono kontenera usług (FServiceLocator.Current).");
            return Current.Resolve<T>();
        }
    }

    /// <summary>Encryption of stored secrets with the Windows data protection of the computer.</summary>
    public static class FCrypt
    {
        public static class Symmetric
        {
            private static readonly byte[] Entropy = Encoding.UTF8.GetBytes("Symfonia.Common.Defs.FCrypt");

            /// <summary>Replaces the text with its encrypted form (Base64).</summary>
            public static void EncryptString(ref string text)
            {
                if (text == null) return;
                text = Convert.ToBase64String(ProtectedData.Protect(Encoding.UTF8.GetBytes(text), Entropy, DataProtectionScope.LocalMachine));
            }

            /// <summary>Replaces the encrypted text (from <see cref="EncryptString"/>) with the plain one.</summary>
            public static void DecryptString(ref string text)
            {
                if (text == null) return;
                text = Encoding.UTF8.GetString(ProtectedData.Unprotect(Convert.FromBase64String(text), Entropy, DataProtectionScope.LocalMachine));
            }
        }
    }
}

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
            public static CryptResult EncryptString(ref string text)
            {
                CryptResult result = new CryptResult("FCrypt.Symmetric.EncryptString");
                if (text == null) return result;
                try
                {
                    text = Convert.ToBase64String(ProtectedData.Protect(Encoding.UTF8.GetBytes(text), Entropy, DataProtectionScope.LocalMachine));
                }
                catch (Exception e) { result.Fail(e, "Nie udało się zaszyfrować danych."); }
                return result;
            }

            /// <summary>Replaces the encrypted text (from <see cref="EncryptString"/>) with the plain one.</summary>
            /// <remarks>Text that cannot be decrypted is left as it is; the result then fails and tells the user why.</remarks>
            public static CryptResult DecryptString(ref string text)
            {
                CryptResult result = new CryptResult("FCrypt.Symmetric.DecryptString");
                if (text == null) return result;
                try
                {
                    text = Encoding.UTF8.GetString(ProtectedData.Unprotect(Convert.FromBase64String(text), Entropy, DataProtectionScope.LocalMachine));
                }
                catch (Exception e) { result.Fail(e, "Nie udało się odszyfrować danych."); }
                return result;
            }
        }
    }

    /// <summary>A message for the user carried by a result; added to another result it stands there as a warning.</summary>
    public interface ISCTUserInfo
    {
        string Message { get; }
    }

    public class SCTUserInfo : SCTWarning, ISCTUserInfo
    {
        public SCTUserInfo(string message) : base(message) { }
    }

    /// <summary>The result of an encryption: on failure it holds the error and the message for the user.</summary>
    public class CryptResult : CResult
    {
        private readonly System.Collections.Generic.List<ISCTUserInfo> _userInfos = new System.Collections.Generic.List<ISCTUserInfo>();

        public CryptResult(string name) : base(name) { }

        public ISCTUserInfo[] SCTUserInfos => _userInfos.ToArray();

        internal void Fail(Exception error, string userInfo)
        {
            Add(error);
            _userInfos.Add(new SCTUserInfo(userInfo));
        }
    }
}

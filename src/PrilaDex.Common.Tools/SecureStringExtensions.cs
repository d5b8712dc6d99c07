using System;
using System.Runtime.InteropServices;
using System.Security;

namespace PrilaDex.Common.Tools
{
    /// <summary>
    /// Converts between plain strings and SecureString (passwords and connection strings).
    /// </summary>
    public static class SecureStringExtensions
    {
        /// <summary>The plain text of the secure string; null for null.</summary>
        public static string ConvertToUnsecureString(this SecureString secureString)
        {
            if (secureString == null)
            {
                return null;
            }

            IntPtr unmanaged = IntPtr.Zero;
            try
            {
                unmanaged = Marshal.SecureStringToGlobalAllocUnicode(secureString);
                return Marshal.PtrToStringUni(unmanaged);
            }
            finally
            {
                Marshal.ZeroFreeGlobalAllocUnicode(unmanaged);
            }
        }

        /// <summary>A read-only secure string holding the text; null for null.</summary>
        public static SecureString ConvertToSecureString(this string text)
        {
            if (text == null)
            {
                return null;
            }

            var secure = new SecureString();
            foreach (char c in text)
            {
                secure.AppendChar(c);
            }

            secure.MakeReadOnly();
            return secure;
        }

        /// <summary>The same as <see cref="ConvertToSecureString"/>, by the name the cloud settings use.</summary>
        public static SecureString ToSecureString(this string text) => ConvertToSecureString(text);
    }
}

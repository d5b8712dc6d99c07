/*
 * Decides whether the WebView2 runtime can be used. It requires both a registry entry under
 * EdgeUpdate Clients for a fixed client GUID and a non-empty version string from the WebView2 API.
 * UseNewVersion is always true.
 */
using PrilaDex.Common.Interfaces;
using System.Linq;
using Microsoft.Win32;
using Microsoft.Web.WebView2.Core;
using System;

namespace PrilaDex.Common.Controls.WebControl
{
    public class WebControlPreferenceService : IWebControlPreferenceService
    {
        /// <summary>
        /// The property runs the full check, including the registry lookup, every time it is read.
        /// </summary>
        public bool IsNewVersionAvailable => CheckNewVersionAvailable();
        public bool UseNewVersion => true;

        private bool CheckNewVersionAvailable()
        {
            bool isWV2RuntimeAvailable = false;

            string regPath = string.Empty;
            // On 64-bit Windows the lookup goes through the WOW6432Node view of the key.
            if (Environment.Is64BitOperatingSystem)
            {
                regPath = @"SOFTWARE\WOW6432Node\Microsoft\EdgeUpdate\Clients";
            }
            else
            {
                regPath = @"SOFTWARE\Microsoft\EdgeUpdate\Clients\";
            }

            using (RegistryKey rk = Registry.LocalMachine.OpenSubKey(regPath))
            {
                if (rk != null)
                {
                    if (rk.GetSubKeyNames().Contains("{F3017226-FE2A-4295-8BDF-00C3A9A7E4C5}"))
                    {
                        isWV2RuntimeAvailable = true;
                    }
                }
            }

            try
            {
                // The non-short-circuit & means the API is called even when the registry check
                // failed. Any exception it throws gives false.
                return (!string.IsNullOrEmpty(CoreWebView2Environment.GetAvailableBrowserVersionString(null, null)) & isWV2RuntimeAvailable);
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}

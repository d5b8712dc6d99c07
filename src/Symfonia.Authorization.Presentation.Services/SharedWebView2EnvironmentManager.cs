using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.Web.WebView2.Core;

namespace Symfonia.Authorization.Presentation.Services
{
    /// <summary>One WebView2 environment per cache folder, shared by the program's web views.</summary>
    public static class SharedWebView2EnvironmentManager
    {
        private static readonly Dictionary<string, CoreWebView2Environment> _environments = new Dictionary<string, CoreWebView2Environment>();

        /// <summary>The environment of the cache folder, created on first use (off the calling thread, then waited for).</summary>
        public static CoreWebView2Environment GetSharedEnvironmentSync(string cacheFolder)
        {
            string key = cacheFolder ?? string.Empty;
            lock (_environments)
            {
                if (!_environments.TryGetValue(key, out var environment))
                {
                    environment = Task.Run(() => CoreWebView2Environment.CreateAsync(null, cacheFolder)).GetAwaiter().GetResult();
                    _environments[key] = environment;
                }
                return environment;
            }
        }
    }
}

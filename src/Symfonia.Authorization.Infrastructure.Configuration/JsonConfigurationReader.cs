using System;
using System.IO;
using Newtonsoft.Json.Linq;

namespace Symfonia.Authorization.Infrastructure.Configuration
{
    /// <summary>
    /// Reads the cloud sign-in settings from the JSON file beside the program
    /// (AuthorizationConfiguration.json); a value is found by its dotted path.
    /// </summary>
    public class JsonConfigurationReader
    {
        public const string FileName = "AuthorizationConfiguration.json";

        private readonly string path;
        private JObject root;

        public JsonConfigurationReader()
            : this(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, FileName))
        {
        }

        public JsonConfigurationReader(string path)
        {
            this.path = path;
        }

        /// <summary>The value at the path, or null when the file or the value is missing.</summary>
        public string GetValue(string valuePath)
        {
            if (root == null)
            {
                if (!File.Exists(path))
                {
                    return null;
                }

                root = JObject.Parse(File.ReadAllText(path));
            }

            return (string)root.SelectToken(valuePath);
        }
    }
}

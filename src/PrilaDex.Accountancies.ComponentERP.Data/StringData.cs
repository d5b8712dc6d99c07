using System;
using System.IO;
using System.IO.Compression;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PrilaDex.Accountancies.ComponentERP.Data
{
    /// <summary>
    /// An object of this namespace carried as text between the program and the helpers: JSON of
    /// its type name and value, gzip-compressed and written in Base64 (<see cref="CompressData"/>).
    /// </summary>
    public class StringData
    {
        public StringData()
        {
        }

        public StringData(object value)
        {
            var json = new JObject
            {
                ["Type"] = value?.GetType().FullName,
                ["Value"] = value == null ? JValue.CreateNull() : JToken.FromObject(value)
            };
            CompressData = Compress(json.ToString(Formatting.None));
        }

        public string CompressData { get; set; }

        /// <summary>The object carried; null when there is none or its type is not of this namespace.</summary>
        public object GetObject()
        {
            if (string.IsNullOrEmpty(CompressData))
            {
                return null;
            }

            var json = JObject.Parse(Decompress(CompressData));
            var typeName = (string)json["Type"];
            var type = typeName == null ? null : typeof(StringData).Assembly.GetType(typeName);
            if (type == null || type.Namespace != typeof(StringData).Namespace)
            {
                return null;
            }

            return json["Value"].ToObject(type);
        }

        private static string Compress(string text)
        {
            using (var output = new MemoryStream())
            {
                using (var gzip = new GZipStream(output, CompressionMode.Compress))
                {
                    var bytes = Encoding.UTF8.GetBytes(text);
                    gzip.Write(bytes, 0, bytes.Length);
                }

                return Convert.ToBase64String(output.ToArray());
            }
        }

        private static string Decompress(string data)
        {
            using (var input = new GZipStream(new MemoryStream(Convert.FromBase64String(data)), CompressionMode.Decompress))
            using (var reader = new StreamReader(input, Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }
    }
}

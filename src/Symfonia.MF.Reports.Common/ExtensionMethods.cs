using System.IO;
using System.Xml.Serialization;

namespace Symfonia.MF.Reports.Common
{
    /// <summary>Keeps a value in an XML file, as the terminal keeps the catalog of the last chosen database.</summary>
    public static class ExtensionMethods
    {
        public static void XMLSerialize<T>(this string fileNameWithPath, T value)
        {
            using (var stream = File.Create(fileNameWithPath))
                new XmlSerializer(typeof(T)).Serialize(stream, value);
        }

        public static T XMLDeserialize<T>(string fileNameWithPath)
        {
            using (var stream = File.OpenRead(fileNameWithPath))
                return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
        }
    }
}

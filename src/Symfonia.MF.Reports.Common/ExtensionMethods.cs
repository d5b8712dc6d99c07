using System;
using System.IO;
using System.Xml.Serialization;

namespace Symfonia.MF.Reports.Common
{
    /// <summary>
    /// Keeps a value in an XML file, as the terminal keeps the catalog of the last chosen database; converts
    /// the quantities the worker types.
    /// </summary>
    public static class ExtensionMethods
    {
        /// <summary>The quantity as a decimal; null when it has none (not a number, infinite or out of range).</summary>
        public static decimal? TryConvertToDecimal(this double value)
        {
            if (double.IsNaN(value) || double.IsInfinity(value)
                || value > (double)decimal.MaxValue || value < (double)decimal.MinValue)
                return null;
            return Convert.ToDecimal(value);
        }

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

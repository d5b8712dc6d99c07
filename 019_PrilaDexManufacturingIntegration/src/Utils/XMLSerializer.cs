/*
 * Writes an object of type T to a file as XML and reads it back, using an XmlSerializer built for
 * T in both directions.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using System.Xml.Serialization;

namespace PrilaDex.Manufacturing.Integration.Utils
{
    public class XMLSerializer
    {
        /// <summary>
        /// Runs synchronously and returns an already completed task holding true; serializer or
        /// file errors come out as exceptions, never as false.
        /// </summary>
        public Task<bool> Serialize<T>(T param, string path) where T : class
        {
            try
            {
                var cSer = new XmlSerializer(typeof(T));
                // Overwrites any existing file at path, and the using block closes the writer
                // before the task is returned.
                using (var writeFileStream = new StreamWriter(path))
                {
                    cSer.Serialize(writeFileStream, param);
                    return Task.FromResult(true);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        /// <summary>
        /// Reads the file at path and casts the result to T; a missing file or XML not matching T
        /// raises an exception.
        /// </summary>
        public T Deserialize<T>(string path) where T : class
        {
            var cSer = new XmlSerializer(typeof(T));
            using (var writeFileStream = new StreamReader(path))
            {
                return (T)cSer.Deserialize(writeFileStream);
            }

        }
    }
}

/*
 * Turns a declaration model into indented XML text, building an XmlSerializer for the model's
 * runtime type and using the namespace prefixes the model supplies. Saving to a file reuses that
 * string path and then writes the text out. A failure in either path is rethrown as
 * SerializerForEDeclarationException, with the original exception kept as the inner exception.
 */
using PrilaDex.FK.Api.ApplicationLayer.Server.Declarations.Exceptions;
using PrilaDex.FK.Api.ApplicationLayer.Server.Declarations.Interfaces;
using PrilaDex.FK.Api.Interfaces.Services;
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace PrilaDex.FK.Api.ApplicationLayer.Server.Declarations.Services
{
    public class DeclarationSerializer : IDeclarationSerializer
    {
        public void SerializeToFile(IDeclarationModel declarationModel, string filePath)
        {
            try
            {
                var serializedModel = SerializeToString(declarationModel);
                // File.Create replaces any existing file at the path. Serializing first means a
                // serialization error leaves an existing file untouched.
                using (var fileStream = File.Create(filePath))
                {
                    using (var streamWriter = new StreamWriter(fileStream))
                    {
                        streamWriter.Write(serializedModel);
                    }
                }
            }
            catch (Exception e)
            {
                throw new SerializerForEDeclarationException("Błąd serializacji modelu danych e-Deklaracji.", e);
            }
        }

        public string SerializeToString(IDeclarationModel declarationModel)
        {
            string result = string.Empty;
            try
            {
                using (StringWriter textWriter = new StringWriter())
                {
                    // Using the runtime type rather than the interface lets the serializer see the
                    // concrete class and its XML attributes.
                    XmlSerializer xmlSerializer = new XmlSerializer(declarationModel.GetType());
                    using (XmlWriter xmlWriter = XmlWriter.Create(textWriter, new XmlWriterSettings() { Indent = true, Encoding = Encoding.UTF8 }))
                    {
                        xmlSerializer.Serialize(xmlWriter, declarationModel, declarationModel.GetDeclarationModelNamespaces());
                    }

                    // Read only after the inner using block has disposed the XmlWriter, which
                    // flushes it; reading earlier could return truncated XML.
                    result = textWriter.ToString();
                }
            }
            catch (Exception e)
            {
                throw new SerializerForEDeclarationException("Błąd serializacji modelu danych e-Deklaracji.", e);
            }

            // The empty initial value is never returned, since the catch always throws.
            return result;
        }
    }
}

/*
 * Makes XML documents declare UTF-8. ConvertToBytes parses a string and returns UTF-8 bytes.
 * CreateXmlDocument loads bytes, using the byte-order mark when one is found and XmlReader
 * otherwise. Both apply SetUTF8Encoding, which rewrites the declaration or adds one.
 */
using System;
using System.Text;
using System.IO;
using System.Xml;

namespace PrilaDex.Tools
{
    public static class XmlEncodingUtilities
    {
        public static void SetUTF8Encoding(XmlDocument doc)
        {
            XmlDeclaration declarationNode = null;
            // Znajdź deklarację w strukturze Xml ponieważ nie zawsze wygodnie mozna ją wyciągnac z doc.FirstChild.

            foreach (XmlNode node in doc.ChildNodes)
            {
                if (node.NodeType == XmlNodeType.XmlDeclaration)
                {
                    declarationNode = node as XmlDeclaration;
                    break;
                }
            }

            // When there is no declaration, one is created for version 1.0 and utf-8 and placed
            // before the root element.
            if (declarationNode == null)
            {
                declarationNode = doc.CreateXmlDeclaration("1.0", Encoding.UTF8.WebName, null);
                var root = doc.DocumentElement;
                doc.InsertBefore(declarationNode, root);
            }
            else
            {
                declarationNode.Encoding = Encoding.UTF8.WebName;
            }

        }

        public static byte[] ConvertToBytes(string xmlData)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xmlData);
            SetUTF8Encoding(doc);

            // The bytes are UTF-8, matching the declaration, and GetBytes writes no byte-order
            // mark.
            return Encoding.UTF8.GetBytes(doc.OuterXml);
        }

        public static XmlDocument CreateXmlDocument(byte[] data)
        {
            XmlDocument xDoc;
            // Null or empty input gives null rather than an empty document.
            if (data == null || data.Length == 0)
                return null;

            xDoc = new XmlDocument();
            using (var ms = new MemoryStream(data))
            {
                // sprawdzamy czy ciąg bajtów zaczyna się od preambuły kodowania rozpoznawanego przez platformę .NET
                bool encodingFound = false;
                // Each encoding with a non-empty preamble is compared byte by byte with the start
                // of the data, and the first full match stops the search; for example, data
                // starting EF BB BF matches the UTF-8 preamble.
                EncodingInfo[] encodingsList = Encoding.GetEncodings();
                foreach (EncodingInfo encodingInfo in encodingsList)
                {
                        Encoding encoding = encodingInfo.GetEncoding();
                        byte[] preamble = encoding.GetPreamble();
                        if (preamble != null && preamble.Length > 0)
                        {
                            for (int i = 0; i < preamble.Length; i++)
                            {
                                // The flag is set before each comparison, so it ends true only
                                // when every byte of the preamble matched.
                                encodingFound = true;
                                if (preamble[i] != data[i])
                                {
                                    encodingFound = false;
                                    break;
                                }
                            }
                            if (encodingFound)
                            {
                                break;
                            }
                        }
                }

                try
                {
                    // When a mark was found, StreamReader picks the encoding from it and the text
                    // is parsed as a string, so any encoding named in the declaration is not used
                    // for reading.
                    if (encodingFound)
                    {
                        // Kodowanie rozpoznane - wczytujemy zwyczajną metodą i odczytujemy w postaci stringu.
                        StreamReader sReader = new StreamReader(ms, true);
                        String documentString = sReader.ReadToEnd();
                        xDoc.LoadXml(documentString);
                    }
                    else
                    {
                        // Kod nie rozpoznany - może być kodowany narodowym kodowaniem np. CP1250
                        XmlReader xReader = XmlReader.Create(ms);
                        // Without a mark, XmlReader reads the raw stream and takes the encoding
                        // from the XML declaration, or uses UTF-8 when none is declared.
                        xDoc.Load(xReader);
                    }
                }
                catch
                {
                    // Any load failure becomes a plain Exception with a Polish message and no
                    // inner exception.
                    throw new Exception("Nieprawidłowy format XML");
                }

                // The returned document declares UTF-8, whatever encoding it was read from.
                SetUTF8Encoding(xDoc);
            }

            return xDoc;
        }
    }
}

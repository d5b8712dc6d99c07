/*
 * Serializes a sequence to XML as an array of the element type and back, converting between the
 * XML text and bytes with the given encoding.
 */
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Serialization;

namespace Accountancies.ApplicationServices.Services {

  public class XmlService : Interfaces.Services.IXmlService {

    public byte[] ToXml<TSerializable>(System.Collections.Generic.IEnumerable<TSerializable> ts, Encoding encoding) {
      using (var sw =  new StringWriter()) {
        var xs = new XmlSerializer(typeof(TSerializable[]));
        xs.Serialize(sw, ts.ToArray());
        // StringWriter makes the XML declaration say utf-16 whatever encoding is used here for the
        // bytes.
        return encoding.GetBytes(sw.ToString());
      }
    }

    public TSerializable[] FromXml<TSerializable>(byte[] bytes, Encoding encoding) {
      using (var sr = new StringReader(encoding.GetString(bytes))) {
        var xs = new XmlSerializer(typeof(TSerializable[]));
        return (TSerializable[])xs.Deserialize(sr);
      }
    }

  } // class XmlService

} // namespace Accountancies.ApplicationServices.Services

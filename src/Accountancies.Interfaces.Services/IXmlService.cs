/*
 * Declares two generic conversions: a sequence of items to XML bytes in a given encoding, and
 * those bytes back to an array.
 */
using System.Collections.Generic;
using System.Text;

namespace Accountancies.Interfaces.Services
{
    public interface IXmlService
    {
        byte[] ToXml<TSerializable>(IEnumerable<TSerializable> ts, Encoding encoding);

        TSerializable[] FromXml<TSerializable>(byte[] bytes, Encoding encoding);
    }
}

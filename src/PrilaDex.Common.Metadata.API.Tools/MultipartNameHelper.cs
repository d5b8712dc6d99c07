using System;
using System.Xml.Linq;

namespace PrilaDex.Common.Metadata.API.Tools
{
    public static class MultipartNameHelper
    {
        /// <summary>The element of a data row named by a one- or many-part name ("Id", "Product/Id" or "Product.Id"), or null.</summary>
        public static XElement GetXRowMultipartElement(XElement row, string multipartName)
        {
            var current = row;
            foreach (var part in (multipartName ?? string.Empty).Split(new[] { '/', '.' }, StringSplitOptions.RemoveEmptyEntries))
            {
                current = current?.Element(part);
            }
            return current == row ? null : current;
        }
    }
}

using System.Xml.Linq;

namespace PrilaDex.Common.Metadata.API.Services
{
    /// <summary>A field of a metadata form DTO: its element name, path, UI flags and change state.</summary>
    public interface ITypeWrapper
    {
        string ElementName { get; set; }

        /// <summary>The path of the field in the form data, e.g. "/Contractor/MainAddress/Country".</summary>
        string XPath { get; }

        ITypeWrapper Parent { get; set; }

        bool IsVisible { get; set; }

        bool IsReadOnly { get; set; }

        bool IsChanged { get; }

        /// <summary>True when fieldPath names this field (indexes "[1]" of the first item are ignored).</summary>
        bool IsField(string fieldPath);

        void ReadXml(XElement element);

        XElement WriteXml(bool addNewProperties);

        void AcceptChanges();
    }
}

using System.Collections.Generic;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Enums;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;

namespace PrilaDex.Common.Metadata.API.Services
{
    /// <summary>
    /// A field of a form DTO: a view on the element at XPath in the form data that MetadataService
    /// holds, with the UI state (visibility, read-only, attributes) and the messages of the field.
    /// </summary>
    public interface IMetadataDTOWrapper
    {
        string ElementName { get; set; }

        /// <summary>The path of the field in the form data, e.g. "/Contractor/BankAccounts[2]/AccountNo".</summary>
        string XPath { get; }

        IMetadataDTOWrapper Parent { get; set; }

        /// <summary>The form data and UI state shared by all fields of one form.</summary>
        DataAndUIMetadataWrapper MetadataService { get; }

        /// <summary>The XML of the field's element; setting it replaces the element's content.</summary>
        string Xml { get; set; }

        /// <summary>The value of the field (a simple field's value, otherwise the text of its element).</summary>
        object Value { get; }

        /// <summary>Position of an item in its collection (1-based); null for a field that is no item.</summary>
        int? Position { get; }

        bool IsVisible { get; set; }

        bool IsReadOnly { get; set; }

        /// <summary>True when fieldPath names this field (an index [1] may be left out).</summary>
        bool IsField(string fieldPath);

        /// <summary>
        /// As IsField; with ignoreIndexes the item indexes of both paths do not count (the same field of any item);
        /// unless strict, a path inside the field (its parts or attributes) counts as the field too.
        /// </summary>
        bool IsField(string fieldPath, bool ignoreIndexes = false, bool strict = true);

        void SetAttribute(string name, object value);

        /// <summary>Marks the field as changed, so the form reloads it.</summary>
        void SetModified();

        void AddError(string message, string details = null);

        void AddWarning(string message, string details = null);

        void AddMessage(string message, MessageSeverity severity);

        void AddErrors(IEnumerable<string> messages);

        void AddWarnings(IEnumerable<string> messages);

        /// <summary>The UI node of the given kind (tab, group ...) that holds this field.</summary>
        IMetadataDTOWrapper GetUIParentByType(UIMetadataNodes nodeType);
    }
}

using PrilaDex.Common.Metadata.API.Enums;
using PrilaDex.Common.Metadata.API.Extensions;
using System;
using System.Xml.Linq;

namespace PrilaDex.Handel.Interfaces.DTO.History
{
    /// <summary>
    /// Wraps one change element; the type, path and value are read from OrginalXElement on every
    /// access, so it must be set before those properties are used.
    /// </summary>
    public class ChangeHistoryEntry
    {
        private XElement _UpdatedXElement;
        
        public XElement OrginalXElement { get; set; }

        public XmlElementChangeType Type
        {
            get
            {
                // Enum.Parse throws when the XmlElementChangeType attribute is missing, because
                // the null value reaches it, and also when the text names no member of the enum.
                return (XmlElementChangeType)Enum.Parse(typeof(XmlElementChangeType), OrginalXElement.Attribute("XmlElementChangeType")?.Value);
            }
        }

        public string XPath
        {
            get
            {
                // Path may be null when the XPath attribute is missing; for a Deleted entry the
                // EndsWith call then throws.
                var path = OrginalXElement.Attribute("XPath")?.Value;
                if (this.Type == XmlElementChangeType.Deleted)
                {
                    var replaceWith = XPathExtensions.JoinWithRoot(new object[] { "#" });
                    // Only the trailing placeholder segment is cut off, and only for deleted
                    // entries; other change types return the attribute value unchanged.
                    if (path.EndsWith(replaceWith))
                    {
                        // taka sytuacja może być dla producentów w atrybuty mapping i targetMapping
                        // path = criteria/producers/#/#
                        // replaceWith = criteria/producers/#
                        // dlatego tu usuwam zamienne elementy z xpath na '#'
                        path = path.Substring(0, path.Length - replaceWith.Length);
                    }
                }
                return path;
            }
        }

        public int XPathIndex
        {
            get
            {
                // The index comes from the last segment of the path after the Deleted trimming
                // above.
                return XPathExtensions.GetLastElement(this.XPath).GetElementIndex();
            }
        }

        public string Value
        {
            get
            {
                return this.OrginalXElement.Value;
            }
        }

        /// <summary>
        /// Określa czy wartość jest w wyglądzie tekstu i musi być odpowiednio zaprezentowana w historii zmian w polu (editore a nie labelka)
        /// </summary>
        public bool IsCollectionValue
        {
            get
            {
                return this.OrginalXElement.HasElements;
            }
        }

        /// <summary>
        /// Określa czy pozycja opisuje atrybut z zaznaczoną opcją IsCollection na formdefinicji
        /// </summary>
        public bool IsPartOfCollection { get; set; }

        /// <summary>
        /// Defaults to true, so an entry counts as important unless a caller clears it.
        /// </summary>
        public bool IsChangeImportant { get; set; } = true;
        public XElement UpdatedXElement
        {
            get => _UpdatedXElement;
            set
            {
                _UpdatedXElement = value;
                // Setting UpdatedXElement also refreshes ValueBeforeChange; a null element sets it
                // back to null.
                ValueBeforeChange = value?.Value;
            }
        }

        public string ValueBeforeChange { get; private set; }

        
        public string Description { get; set; }

        public string VisibleName { get; set; }
        public ChangeHistoryEntry(XElement orginalXElement)
        {
            OrginalXElement = orginalXElement;
        }
    }
}

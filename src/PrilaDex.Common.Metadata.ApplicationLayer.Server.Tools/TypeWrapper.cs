/*
 * Gives each form field a handle onto one element of the form's XML data and onto the UI and
 * message state kept for that field. A wrapper's XPath is built from its parent chain. Every read
 * or write goes through the MetadataService of the top wrapper, so all wrappers of one tree share
 * one form-data document, one message list and one UI attribute store. GetElement resolves the
 * same chain against the XML and creates elements only when asked to. UIParentWrapper reuses this
 * but sends UI state to a UI node above the field.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Enums;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Services;

namespace PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools
{
    /// <summary>
    /// The common part of the field wrappers: a field is a view on the element at its XPath in the
    /// form data of its DataAndUIMetadataWrapper; a wrapper with no parent holds its own form data.
    /// </summary>
    public abstract class TypeWrapper : IMetadataDTOWrapper
    {
        /// <summary>
        /// Used only by a root wrapper. While Parent is non-null the getter defers to the parent,
        /// so a value set here on a child is never read.
        /// </summary>
        private DataAndUIMetadataWrapper ownService;

        public string ElementName { get; set; }

        public IMetadataDTOWrapper Parent { get; set; }

        /// <summary>Position of an item in its collection (1-based), or 0 for a plain field.</summary>
        public int Index { get; set; }

        public DataAndUIMetadataWrapper MetadataService
        {
            get
            {
                // Walks up to the root, so every wrapper in one tree reaches the same service.
                if (Parent != null)
                    return Parent.MetadataService;
                // A root with no assigned service gets one over a new document rooted at
                // ElementName. It is created on first access and then kept, so ElementName must be
                // set before that first access.
                return ownService ?? (ownService = new DataAndUIMetadataWrapper(new XDocument(new XElement(ElementName))));
            }
            internal set
            {
                ownService = value;
            }
        }

        public virtual string XPath
        {
            get
            {
                // Index 0 gives a bare name, so a plain field under '/Doc' is '/Doc/Name', while
                // Position item 2 under '/Doc/Positions' is '/Doc/Positions/Position[2]'.
                var own = Index > 0 ? ElementName + "[" + Index + "]" : ElementName;
                // A root has no parent, so its path is '/' followed by its own name.
                return (Parent?.XPath ?? string.Empty) + "/" + own;
            }
        }

        public string Xml
        {
            get
            {
                // Returns the whole element, its own tag included, or null when the element does
                // not exist. Reading never creates the element.
                return GetElement(false)?.ToString();
            }
            set
            {
                // The element path is always created first, and the service is marked changed
                // before the value is looked at, so clearing the field also counts as a change.
                var element = GetElement(true);
                MetadataService.MarkChanged();
                if (string.IsNullOrEmpty(value))
                {
                    element.RemoveNodes();
                    return;
                }
                // The value is parsed as one element, and its child nodes replace the field's
                // content while its outer tag is dropped: '<X><A>1</A></X>' leaves the field
                // holding '<A>1</A>'. Parsing comes before RemoveNodes, so malformed XML throws
                // with the old content still in place.
                var source = XElement.Parse(value);
                element.RemoveNodes();
                element.Add(source.Nodes());
            }
        }

        object IMetadataDTOWrapper.Value
        {
            get { return GetValueObject(); }
        }

        protected virtual object GetValueObject()
        {
            // The concatenated text of the element and all its descendants, or null when the
            // element is absent.
            return GetElement(false)?.Value;
        }

        public int? Position
        {
            get { return Index > 0 ? Index : (int?)null; }
        }

        public bool IsVisible
        {
            // A missing value, or one that is not a bool, falls back to visible, because 'as
            // bool?' turns any other stored type into null.
            get { return GetUIState("IsVisible") as bool? ?? true; }
            set { SetUIState("IsVisible", value); }
        }

        public bool IsReadOnly
        {
            // Same fallback as IsVisible, but the default is editable (false).
            get { return GetUIState("IsReadOnly") as bool? ?? false; }
            set { SetUIState("IsReadOnly", value); }
        }

        public bool IsField(string fieldPath)
        {
            // A one-argument call binds to this overload rather than to the one below with
            // defaults. Both paths are normalized by the service and then compared exactly.
            return !string.IsNullOrEmpty(fieldPath)
                && DataAndUIMetadataWrapper.Normalize(fieldPath) == DataAndUIMetadataWrapper.Normalize(XPath);
        }

        public bool IsField(string fieldPath, bool ignoreIndexes = false, bool strict = true)
        {
            if (string.IsNullOrEmpty(fieldPath))
                return false;
            // With ignoreIndexes both sides lose their [n] parts and any trailing slash, so
            // '/Doc/P[2]/Id' matches '/Doc/P[1]/Id'.
            var own = ignoreIndexes ? XPath.RemoveElementIndexes().TrimEnd('/') : DataAndUIMetadataWrapper.Normalize(XPath);
            var other = ignoreIndexes ? fieldPath.RemoveElementIndexes().TrimEnd('/') : DataAndUIMetadataWrapper.Normalize(fieldPath);
            // Non-strict also accepts any descendant path. Own path '/Doc/P' matches '/Doc/P/Id'
            // but not '/Doc/PX', because a slash is appended before StartsWith.
            return other == own || !strict && other.StartsWith(own + "/", System.StringComparison.Ordinal);
        }

        public void SetAttribute(string name, object value)
        {
            SetUIState(name, value);
        }

        /// <summary>
        /// Virtual so UIParentWrapper can read and write state on a UI node instead of on the
        /// field's own path.
        /// </summary>
        protected virtual object GetUIState(string name)
        {
            return MetadataService.GetUIAttribute(XPath, name);
        }

        protected virtual void SetUIState(string name, object value)
        {
            MetadataService.SetUIAttribute(XPath, name, value);
        }

        public void SetModified()
        {
            MetadataService.MarkModified(XPath);
        }

        public void AddError(string message, string details = null)
        {
            // Details are joined to the message with one space. Empty details leave the message
            // unchanged.
            AddMessage(string.IsNullOrEmpty(details) ? message : message + " " + details, MessageSeverity.Error);
        }

        public void AddWarning(string message, string details = null)
        {
            AddMessage(string.IsNullOrEmpty(details) ? message : message + " " + details, MessageSeverity.Warning);
        }

        public void AddMessage(string message, MessageSeverity severity)
        {
            // The message is keyed by this wrapper's XPath, which attaches it to this field in the
            // shared message list.
            MetadataService.Messages.Add(new DataFieldMessage(message, XPath, severity));
        }

        public void AddErrors(IEnumerable<string> messages)
        {
            // A null sequence adds nothing instead of throwing.
            foreach (var message in messages ?? Enumerable.Empty<string>())
                AddError(message);
        }

        public void AddWarnings(IEnumerable<string> messages)
        {
            foreach (var message in messages ?? Enumerable.Empty<string>())
                AddWarning(message);
        }

        public IMetadataDTOWrapper GetUIParentByType(UIMetadataNodes nodeType)
        {
            // Each call returns a new wrapper holding only this field and the node type.
            return new UIParentWrapper(this, nodeType);
        }

        /// <summary>The element of the field in the form data; with create, the missing elements on its path are added.</summary>
        public XElement GetElement(bool create)
        {
            // A root wrapper maps to the document root. The root is created only when create is
            // true and the document has none, and an existing root is returned whatever its name.
            if (Parent == null)
            {
                var document = MetadataService.XmlData;
                if (document.Root == null && create)
                    document.Add(new XElement(ElementName));
                return document.Root;
            }
            // Resolution recurses up the parent chain. A parent that is not a TypeWrapper gives
            // null, so such a field never resolves to an element.
            var parentElement = (Parent as TypeWrapper)?.GetElement(create);
            if (parentElement == null)
                return null;
            // Index 0 is treated as the first element of that name.
            var position = Index > 0 ? Index : 1;
            var siblings = parentElement.Elements(ElementName).ToList();
            if (siblings.Count >= position)
                return siblings[position - 1];
            if (!create)
                return null;
            XElement created = null;
            // Every missing sibling up to the wanted position is appended. Asking for Position[3]
            // when one Position exists adds two and returns the last.
            for (int i = siblings.Count; i < position; i++)
            {
                created = new XElement(ElementName);
                parentElement.Add(created);
            }
            return created;
        }
    }

    /// <summary>The tab, group or other UI node that holds a field; its state goes onto that node of the UI metadata.</summary>
    public class UIParentWrapper : TypeWrapper
    {
        private readonly TypeWrapper field;
        private readonly UIMetadataNodes nodeType;

        public UIParentWrapper(TypeWrapper field, UIMetadataNodes nodeType)
        {
            this.field = field;
            this.nodeType = nodeType;
            // With these two assignments, XPath becomes the field's path plus '/' and the node
            // type name, and MetadataService becomes the field's service.
            ElementName = nodeType.ToString();
            Parent = field;
        }

        protected override object GetUIState(string name)
        {
            // State is looked up by the field's path together with the node type, not by this
            // wrapper's own XPath.
            return field.MetadataService.GetUIParentAttribute(field.XPath, nodeType, name);
        }

        protected override void SetUIState(string name, object value)
        {
            field.MetadataService.SetUIParentAttribute(field.XPath, nodeType, name, value);
        }
    }
}

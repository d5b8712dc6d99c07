using System.Xml.Linq;
using PrilaDex.Common.Metadata.API.Services;

namespace PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools
{
    /// <summary>The common part of the field wrappers: name, place in the data, UI flags.</summary>
    public abstract class TypeWrapper : ITypeWrapper
    {
        protected TypeWrapper()
        {
            IsVisible = true;
        }

        public string ElementName { get; set; }

        public ITypeWrapper Parent { get; set; }

        /// <summary>Position of an item in its collection (1-based), or 0.</summary>
        public int Index { get; set; }

        public virtual string XPath
        {
            get
            {
                var parentPath = Parent?.XPath ?? string.Empty;
                var own = Index > 0 ? ElementName + "[" + Index + "]" : ElementName;
                return string.IsNullOrEmpty(own) ? parentPath : parentPath + "/" + own;
            }
        }

        public bool IsVisible { get; set; }

        public bool IsReadOnly { get; set; }

        public abstract bool IsChanged { get; }

        public bool IsField(string fieldPath)
        {
            if (string.IsNullOrEmpty(fieldPath))
                return false;
            return Normalize(fieldPath) == Normalize(XPath);
        }

        private static string Normalize(string path)
        {
            return path.Replace("[1]", string.Empty).TrimEnd('/');
        }

        public abstract void ReadXml(XElement element);

        public abstract XElement WriteXml(bool addNewProperties);

        public abstract void AcceptChanges();

        protected void ReadUIFlags(XElement element)
        {
            var visible = element?.Attribute("IsVisible");
            if (visible != null)
                IsVisible = (bool)visible;
            var readOnly = element?.Attribute("IsReadOnly");
            if (readOnly != null)
                IsReadOnly = (bool)readOnly;
        }

        protected void WriteUIFlags(XElement element)
        {
            element.SetAttributeValue("IsVisible", IsVisible ? null : (object)false);
            element.SetAttributeValue("IsReadOnly", IsReadOnly ? (object)true : null);
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Xml.Linq;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Services;

namespace PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools
{
    /// <summary>
    /// Base of the form DTOs. Each field is created on first read through GetProp under its name,
    /// read from the element of that name in the data, and written back by WriteXml.
    /// </summary>
    public class ComplexTypeWrapper : MetadataDTOWrapper, IComplexTypeWrapper
    {
        private readonly Dictionary<string, ITypeWrapper> props = new Dictionary<string, ITypeWrapper>();
        private readonly List<string> order = new List<string>();
        private XElement source;

        public ComplexTypeWrapper()
        {
            ElementName = DefaultElementName(GetType());
        }

        public IMetadataDTOFactory MetadataDTOFactory { get; set; }

        /// <summary>The data name used in change notifications of this record kind.</summary>
        public virtual string NotificationDataName
        {
            get { return ElementName; }
        }

        public virtual int? LockOwner
        {
            get { return null; }
        }

        public virtual int? LockType
        {
            get { return null; }
        }

        public override bool IsChanged
        {
            get { return props.Values.Any(p => p.IsChanged); }
        }

        /// <summary>True when every complex part validates.</summary>
        public virtual bool Validate()
        {
            return props.Values.OfType<IComplexTypeWrapper>().All(p => p.Validate());
        }

        /// <summary>The result of validating the data: an error message when Validate fails.</summary>
        public DataValidationResult GetDataValidationResult()
        {
            var result = new DataValidationResult();
            if (!Validate())
                result.Messages.Add(new DataFieldMessage("Dane '" + ElementName + "' są niepoprawne.", XPath, MessageSeverity.ValidationError));
            return result;
        }

        protected T GetProp<T>(Func<T> factory, [CallerMemberName] string name = null) where T : class, ITypeWrapper
        {
            return GetProp(name, factory);
        }

        protected T GetProp<T>(string name, Func<T> factory) where T : class, ITypeWrapper
        {
            return GetProp(name, null, null, factory);
        }

        protected T GetProp<T>(string name, string itemName, Type itemType, Func<T> factory) where T : class, ITypeWrapper
        {
            if (props.TryGetValue(name, out var existing))
                return (T)existing;
            var prop = factory();
            prop.ElementName = name;
            prop.Parent = this;
            if (prop is ICollectionTypeWrapper collection)
            {
                collection.ItemName = itemName ?? collection.ItemName;
                collection.ItemType = itemType ?? collection.ItemType;
            }
            if (prop is ComplexTypeWrapper complex)
            {
                complex.MetadataDTOFactory = MetadataDTOFactory;
                complex.AddNewProperties = AddNewProperties;
            }
            prop.ReadXml(source?.Element(name));
            props[name] = prop;
            order.Add(name);
            return prop;
        }

        /// <summary>The field of the given name: a property of the DTO, created when first asked for.</summary>
        public ITypeWrapper GetField(string name)
        {
            if (props.TryGetValue(name, out var existing))
                return existing;
            var property = GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
            if (property != null && typeof(ITypeWrapper).IsAssignableFrom(property.PropertyType) && property.GetIndexParameters().Length == 0)
                return (ITypeWrapper)property.GetValue(this, null);
            return null;
        }

        /// <summary>All fields the DTO declares, created if not yet read.</summary>
        public IEnumerable<ITypeWrapper> GetFields()
        {
            foreach (var property in GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (typeof(ITypeWrapper).IsAssignableFrom(property.PropertyType) && property.GetIndexParameters().Length == 0
                    && property.DeclaringType != typeof(TypeWrapper))
                {
                    if (property.GetValue(this, null) is ITypeWrapper field && field.Parent == this)
                        yield return field;
                }
            }
        }

        public override void ReadXml(XElement element)
        {
            source = element;
            ReadUIFlags(element);
            foreach (var name in order)
                props[name].ReadXml(element?.Element(name));
        }

        public override XElement WriteXml(bool addNewProperties)
        {
            if (source == null && !addNewProperties && !IsChanged)
                return null;
            var element = source != null ? new XElement(source) : new XElement(ElementName);
            element.Name = ElementName;
            if (addNewProperties)
                GetFields().ToList();
            foreach (var name in order)
            {
                var written = props[name].WriteXml(addNewProperties);
                var current = element.Element(name);
                if (written == null)
                    continue;
                if (current != null)
                    current.ReplaceWith(written);
                else
                    element.Add(written);
            }
            WriteUIFlags(element);
            return element;
        }

        public override void AcceptChanges()
        {
            foreach (var prop in props.Values)
                prop.AcceptChanges();
        }

        /// <summary>Copies the values of the fields that both DTOs have from another DTO.</summary>
        public void CopyFrom(ComplexTypeWrapper other)
        {
            if (other == null)
                return;
            ReadXml(other.WriteXml(true));
        }

        internal static string DefaultElementName(Type type)
        {
            var root = type.GetCustomAttributes(typeof(System.Xml.Serialization.XmlRootAttribute), true)
                .OfType<System.Xml.Serialization.XmlRootAttribute>().FirstOrDefault();
            return !string.IsNullOrEmpty(root?.ElementName) ? root.ElementName : type.Name;
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Xml.Linq;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Enums;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.API.Tools;

namespace PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools
{
    /// <summary>
    /// Base of the form DTOs. Each field is created on first read through GetProp under its element
    /// name and reads and writes the element of that name below this DTO's element in the form data.
    /// Operations on the DTO (Read, Update, ExecuteOperation) run through the engine of the form.
    /// </summary>
    public class ComplexTypeWrapper : MetadataDTOWrapper, IComplexTypeWrapper
    {
        private readonly Dictionary<string, IMetadataDTOWrapper> props = new Dictionary<string, IMetadataDTOWrapper>();
        private IMetadataDTOFactory metadataDTOFactory;
        private IServiceFactory serviceFactory;
        private bool readFailed;

        public ComplexTypeWrapper()
        {
            ElementName = DefaultElementName(GetType());
        }

        public IMetadataDTOFactory MetadataDTOFactory
        {
            get { return metadataDTOFactory ?? (Parent as IComplexTypeWrapper)?.MetadataDTOFactory ?? (Parent?.Parent as IComplexTypeWrapper)?.MetadataDTOFactory; }
            set { metadataDTOFactory = value; }
        }

        /// <summary>Builds the services the DTO asks for (set by the DTO factory; items take their parent's).</summary>
        public IServiceFactory ServiceFactory
        {
            get { return serviceFactory ?? (Parent as ComplexTypeWrapper)?.ServiceFactory ?? (Parent?.Parent as ComplexTypeWrapper)?.ServiceFactory; }
            set { serviceFactory = value; }
        }

        /// <summary>The data path of the DTO: its path without item indexes.</summary>
        public string DataXPath
        {
            get { return XPath.RemoveElementIndexes(); }
        }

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

        /// <summary>True when no error message was raised on this DTO or its fields.</summary>
        public override bool Validate()
        {
            return !IsDataValidationError();
        }

        /// <summary>True when an error message was raised on this DTO or its fields.</summary>
        public bool IsDataValidationError()
        {
            var path = DataAndUIMetadataWrapper.Normalize(XPath);
            return MetadataService.Messages.Any(m => OperationResult.IsErrorSeverity(m.Severity)
                && DataAndUIMetadataWrapper.Normalize(m.XPath).StartsWith(path));
        }

        /// <summary>True when the DTO has data (its element exists).</summary>
        public bool IsValid()
        {
            return !readFailed && GetElement(false) != null;
        }

        /// <summary>Validates the DTO and gives the messages raised on it.</summary>
        public DataValidationResult DoValidate(ExecuteOperationArgs operationArgs)
        {
            Validate();
            return GetDataValidationResult();
        }

        /// <summary>
        /// The field at the path (absolute, or relative to this DTO): a simple field, a collection,
        /// or a DTO of a collection item ("DocumentPositions/DocumentPosition[2]").
        /// </summary>
        public IMetadataDTOWrapper GetFieldByPath(string xPath)
        {
            var path = xPath ?? string.Empty;
            var own = XPath;
            if (path.StartsWith(own))
                path = path.Substring(own.Length);
            else if (DataAndUIMetadataWrapper.Normalize(path).StartsWith(DataAndUIMetadataWrapper.Normalize(own)))
                path = DataAndUIMetadataWrapper.Normalize(path).Substring(DataAndUIMetadataWrapper.Normalize(own).Length);
            IMetadataDTOWrapper current = this;
            var parts = path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < parts.Length && current != null; i++)
            {
                var name = parts[i].Split('[')[0];
                if (current is ComplexTypeWrapper complex)
                {
                    current = complex.GetField(name);
                }
                else if (current is CollectionTypeWrapper collection && name == collection.ItemName && collection.ItemType != null)
                {
                    var index = parts[i].GetElementIndex() - 1;
                    if (index < 0 || index >= collection.Count)
                        return null;
                    var item = (IComplexTypeWrapper)Activator.CreateInstance(collection.ItemType);
                    item.ElementName = collection.ItemName;
                    item.Parent = collection;
                    ((TypeWrapper)item).Index = index + 1;
                    current = item;
                }
                else
                {
                    return null;
                }
            }
            return current;
        }

        public DataValidationResult GetDataValidationResult()
        {
            var result = new DataValidationResult();
            var path = DataAndUIMetadataWrapper.Normalize(XPath);
            result.Messages.AddRange(MetadataService.Messages.Where(m => DataAndUIMetadataWrapper.Normalize(m.XPath).StartsWith(path)));
            return result;
        }

        public OperationResult Read(int id, Dictionary<string, object> operationParams = null)
        {
            var args = new ExecuteOperationArgs(XPath, CRUDOperations.Read, null, operationParams);
            args.AddParam("Id", id);
            var result = Run(args);
            readFailed = result == null || result.HasErrors;
            return result;
        }

        /// <summary>Fills the DTO with the data of a new record through the New operation of the form.</summary>
        public virtual OperationResult New(Dictionary<string, object> operationParams = null)
        {
            return Run(new ExecuteOperationArgs(XPath, CRUDOperations.New, null, operationParams));
        }

        /// <summary>Takes the edit lock of the record (its Id, LockOwner and LockType); null when no engine runs the form.</summary>
        public bool? Lock()
        {
            if (MetadataService.DataOperationsService == null)
                return null;
            var result = MetadataService.DataOperationsService.ExecuteOperation(LockArgs(Operations.Lock));
            return result != null && result.Success && result.CanExecute;
        }

        /// <summary>Releases the edit lock of the record.</summary>
        public OperationResult UnLock()
        {
            return MetadataService.DataOperationsService?.ExecuteOperation(LockArgs(Operations.Unlock));
        }

        private ExecuteOperationArgs LockArgs(string operationName)
        {
            var args = new ExecuteOperationArgs(XPath, operationName, MetadataService.GetXmlData());
            args.AddParam("Id", (GetField("Id") as IMetadataDTOWrapper)?.Value);
            args.AddParam("LockOwner", LockOwner);
            args.AddParam("LockType", LockType);
            return args;
        }

        /// <summary>Saves the record; with blockValidate through the UpdateWithoutValidation operation.</summary>
        public OperationResult Update(Dictionary<string, object> operationParams = null, bool blockValidate = false)
        {
            var operationName = blockValidate ? Operations.UpdateWithoutValidation : CRUDOperations.Update;
            return Run(new ExecuteOperationArgs(XPath, operationName, MetadataService.GetXmlData(), operationParams));
        }

        public override OperationResult ExecuteOperation(string operationName, ExecuteOperationArgs operationArgs)
        {
            var args = operationArgs ?? new ExecuteOperationArgs();
            args.OperationName = operationName;
            if (string.IsNullOrEmpty(args.DataXPath))
                args.DataXPath = XPath;
            args.Data = MetadataService.GetXmlData();
            return Run(args);
        }

        public OperationResult ExecuteOperationAndApplyData(ExecuteOperationArgs operationArgs)
        {
            var before = LeafValues(MetadataService.GetXmlData());
            var result = ExecuteOperation(operationArgs.OperationName, operationArgs);
            if (result == null)
                return null;
            var after = LeafValues(MetadataService.GetXmlData());
            var changed = after.Where(a => !before.TryGetValue(a.Key, out var old) || old != a.Value)
                .ToDictionary(a => a.Key, a => (object)a.Value);
            foreach (var removed in before.Keys.Where(k => !after.ContainsKey(k)))
                changed[removed] = null;
            if (changed.Count > 0)
                result.ChangedData = changed;
            return result;
        }

        private static Dictionary<string, string> LeafValues(XDocument data)
        {
            var values = new Dictionary<string, string>();
            foreach (var element in data?.Descendants().Where(e => !e.HasElements) ?? Enumerable.Empty<XElement>())
                values[element.GetXPath()] = element.Value;
            return values;
        }

        public ExecuteOperationArgs CreateExecuteOperationArgs(string dataXPath, string operationName, ExecuteOperationArgs operationArgs, Dictionary<string, object> operationParams)
        {
            var args = new ExecuteOperationArgs(dataXPath, operationName, MetadataService.GetXmlData(), operationArgs?.OperationParams);
            if (operationParams != null)
                foreach (var param in operationParams)
                    args.AddParam(param.Key, param.Value);
            return args;
        }

        /// <summary>Writes the named properties of a row (all when none are named) into the fields of the same names.</summary>
        public void Set(LightDataRow row, params string[] props)
        {
            if (row == null)
                return;
            var element = GetElement(true);
            foreach (var property in row.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (!property.CanRead || property.GetIndexParameters().Length > 0 || property.Name.StartsWith("_")
                    || props != null && props.Length > 0 && !props.Contains(property.Name))
                    continue;
                var text = XmlConverter.Format(property.GetValue(row, null)) ?? string.Empty;
                var field = element.Element(property.Name);
                if (field == null)
                    element.Add(new XElement(property.Name, text));
                else
                    field.Value = text;
            }
            MetadataService.MarkChanged();
        }

        public void Set<T>(T row, params string[] props) where T : LightDataRow
        {
            Set((LightDataRow)row, props);
        }

        /// <summary>True when the other DTO holds the same values in the named fields (a field missing on both sides counts as equal).</summary>
        public bool AreEqual(ComplexTypeWrapper other, params string[] props)
        {
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;
            var mine = GetElement(false);
            var theirs = other.GetElement(false);
            foreach (var name in props ?? new string[0])
            {
                if ((mine?.Element(name)?.Value ?? string.Empty) != (theirs?.Element(name)?.Value ?? string.Empty))
                    return false;
            }
            return true;
        }

        /// <summary>Copies the data of another DTO of the same kind into this one.</summary>
        public void CopyFrom(ComplexTypeWrapper source)
        {
            if (source == null)
                return;
            var from = source.GetElement(false);
            var to = GetElement(true);
            to.RemoveNodes();
            if (from != null)
                to.Add(from.Nodes());
        }

        /// <summary>The field of the given name (the calling property's by default), created with its parameterless constructor.</summary>
        protected T GetProp<T>([CallerMemberName] string name = null) where T : class, IMetadataDTOWrapper, new()
        {
            return GetProp(name, () => new T());
        }

        protected T GetProp<T>(Func<T> factory, [CallerMemberName] string name = null) where T : class, IMetadataDTOWrapper
        {
            return GetProp(name, factory);
        }

        /// <summary>A collection field registered under the given name with the type of its items.</summary>
        protected T GetProp<T>(Func<T> factory, string name, Type itemType) where T : class, IMetadataDTOWrapper
        {
            return GetProp(name, null, itemType, factory);
        }

        protected T GetProp<T>(string name, Func<T> factory) where T : class, IMetadataDTOWrapper
        {
            return GetProp(name, null, null, factory);
        }

        protected T GetProp<T>(string name, string itemName, Type itemType, Func<T> factory) where T : class, IMetadataDTOWrapper
        {
            if (props.TryGetValue(name, out var existing))
                return (T)existing;
            var prop = factory();
            prop.ElementName = name;
            prop.Parent = this;
            if (prop is ICollectionTypeWrapper collection)
            {
                // Without an item name given, the property's [XmlArrayItem] names its items.
                var arrayItem = itemName == null && itemType == null ? GetType().GetProperties().FirstOrDefault(p => p.Name == name)?
                    .GetCustomAttributes(typeof(System.Xml.Serialization.XmlArrayItemAttribute), true).OfType<System.Xml.Serialization.XmlArrayItemAttribute>().FirstOrDefault() : null;
                collection.ItemName = itemName ?? collection.ItemName ?? arrayItem?.ElementName ?? itemType?.Name;
                collection.ItemType = itemType ?? collection.ItemType ?? arrayItem?.Type;
            }
            props[name] = prop;
            return prop;
        }

        /// <summary>The field of the property that the expression names (() => Property).</summary>
        protected T GetProp<T>(Expression<Func<T>> property, Func<T> factory) where T : class, IMetadataDTOWrapper
        {
            return GetProp(PropertyName(property), null, null, factory);
        }

        protected T GetProp<T>(Expression<Func<T>> property, string itemName, Type itemType, Func<T> factory) where T : class, IMetadataDTOWrapper
        {
            return GetProp(PropertyName(property), itemName, itemType, factory);
        }

        private static string PropertyName<T>(Expression<Func<T>> property)
        {
            var body = property.Body is UnaryExpression unary ? unary.Operand : property.Body;
            return ((MemberExpression)body).Member.Name;
        }

        /// <summary>
        /// The form of the generated DTOs that pass, after the factory, flags describing the field to the
        /// form's metadata. The field itself is held as by the other forms; nothing here reads the flags.
        /// </summary>
        protected T GetProp<T>(string name, Func<T> factory, params bool[] fieldFlags) where T : class, IMetadataDTOWrapper
        {
            return GetProp(name, null, null, factory);
        }

        protected T GetProp<T>(string name, string itemName, Type itemType, Func<T> factory, params bool[] fieldFlags) where T : class, IMetadataDTOWrapper
        {
            return GetProp(name, itemName, itemType, factory);
        }

        /// <summary>The caption under which the form shows this DTO; kept with the other UI state of its XPath.</summary>
        public string VisibleName
        {
            get { return GetUIState("VisibleName") as string; }
            set { SetUIState("VisibleName", value); }
        }

        /// <summary>The field of the given name: a property of the DTO, created when first asked for.</summary>
        public IMetadataDTOWrapper GetField(string name)
        {
            if (props.TryGetValue(name, out var existing))
                return existing;
            var property = GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
            if (property != null && typeof(IMetadataDTOWrapper).IsAssignableFrom(property.PropertyType) && property.GetIndexParameters().Length == 0)
                return (IMetadataDTOWrapper)property.GetValue(this, null);
            return null;
        }

        private OperationResult Run(ExecuteOperationArgs args)
        {
            var engine = MetadataService.DataOperationsService;
            if (engine == null)
                return new OperationResult(args, "Brak usługi wykonującej operację '" + args.OperationName + "'.", MessageSeverity.Error);
            var result = engine.ExecuteOperation(args);
            if (result != null && !result.HasErrors && (result.ResultData is XDocument || result.ResultData is XElement || result.ResultData is string))
                MetadataService.SetXmlData(result.ResultData);
            return result;
        }

        internal static string DefaultElementName(Type type)
        {
            var root = type.GetCustomAttributes(typeof(System.Xml.Serialization.XmlRootAttribute), true)
                .OfType<System.Xml.Serialization.XmlRootAttribute>().FirstOrDefault();
            return !string.IsNullOrEmpty(root?.ElementName) ? root.ElementName : type.Name;
        }
    }
}

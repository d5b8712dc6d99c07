// Stand-in for DevExpress.Xpo.Metadata: class and member descriptions of persistent classes, read from the
// mapping attributes by reflection, that the in-memory store uses to keep and restore objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DevExpress.Data.Filtering;

namespace DevExpress.Xpo.Metadata
{
    /// <summary>
    /// Builds class and member descriptions by reflection on first request and caches one per type
    /// under a lock. A class's members are its properties and fields up to the stub assembly. Each
    /// member reads and writes values mostly straight through reflection. Fields of struct members
    /// go through a boxed copy of the struct, and members of run-time classes go through their
    /// objects' by-name table.
    /// </summary>
    public class XPDictionary
    {
        readonly Dictionary<Type, XPClassInfo> classes = new Dictionary<Type, XPClassInfo>();

        public XPClassInfo GetClassInfo(Type type)
        {
            lock (classes)
            {
                if (!classes.TryGetValue(type, out var ci)) classes[type] = ci = new XPClassInfo(this, type);
                return ci;
            }
        }
        public XPClassInfo QueryClassInfo(Type type) => GetClassInfo(type);
        public XPClassInfo GetClassInfo(object obj) => obj is XPDataTableObject d ? d.ClassInfo : GetClassInfo(obj.GetType());
        public XPClassInfo[] CollectClassInfos(params Type[] types) => types.Select(GetClassInfo).ToArray();
        public XPClassInfo[] CollectClassInfos(params Assembly[] assemblies) =>
            CollectClassInfos(assemblies.SelectMany(a => a.GetTypes()).Where(t => typeof(XPBaseObject).IsAssignableFrom(t) && !t.IsAbstract).ToArray());
        public void GetDataStoreSchema(params Type[] types) => CollectClassInfos(types);
        public void GetDataStoreSchema(params Assembly[] assemblies) => CollectClassInfos(assemblies);
    }

    public class ReflectionDictionary : XPDictionary { }

    public class XPClassInfo
    {
        readonly List<XPMemberInfo> members = new List<XPMemberInfo>();

        internal XPClassInfo(XPDictionary dictionary, Type type)
        {
            Dictionary = dictionary;
            ClassType = type;
            var mapped = type;
            for (var t = type; t != null && t.Assembly == type.Assembly; t = t.BaseType)
                if (t.GetCustomAttribute<PersistentAttribute>(false) != null) { mapped = t; break; }
            TableName = mapped.GetCustomAttribute<PersistentAttribute>(false)?.MapTo ?? type.Name;
            FullName = type.FullName;
            const BindingFlags f = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (var t = type; t != null && t.Assembly != typeof(XPBaseObject).Assembly; t = t.BaseType)
            {
                foreach (var p in t.GetProperties(f))
                    if (p.GetIndexParameters().Length == 0 && !members.Any(m => m.Name == p.Name) && p.GetGetMethod(true) != null)
                        if (p.GetGetMethod() != null || p.IsDefined(typeof(PersistentAttribute)))
                            members.Add(new XPMemberInfo(this, p));
                foreach (var fi in t.GetFields(f))
                    if ((fi.IsPublic && !fi.IsInitOnly) || fi.IsDefined(typeof(PersistentAttribute)) || fi.IsDefined(typeof(KeyAttribute)))
                        members.Add(new XPMemberInfo(this, fi));
            }
            if (typeof(XPObject).IsAssignableFrom(type))
                members.Add(new XPMemberInfo(this, typeof(XPObject).GetProperty(nameof(XPObject.Oid))));
            KeyProperty = members.FirstOrDefault(m => m.IsKey);
        }

        /// <summary>A class built at run time (no CLR type of its own): its objects are XPDataTableObjects.</summary>
        public XPClassInfo(XPDictionary dictionary, string tableName)
        {
            Dictionary = dictionary;
            ClassType = typeof(XPDataTableObject);
            TableName = FullName = tableName;
            IsDynamic = true;
        }

        public XPDictionary Dictionary { get; }
        public Type ClassType { get; }
        public string TableName { get; protected set; }
        public string FullName { get; protected set; }
        public bool IsDynamic { get; }
        /// <summary>
        /// Every class counts as persistent here, even one marked NonPersistent, which XPO reports
        /// as not persistent.
        /// </summary>
        public bool IsPersistent => true;
        public XPMemberInfo KeyProperty { get; private set; }
        public XPClassInfo IdClass => this;
        public IEnumerable<XPMemberInfo> Members => members;
        public IEnumerable<XPMemberInfo> PersistentProperties => members.Where(m => m.IsPersistent);
        public IEnumerable<XPMemberInfo> CollectionProperties => members.Where(m => m.IsAssociationList);
        public ICollection DisplayableProperties => members.Where(m => m.IsPublic && !m.IsAssociationList).ToList();

        public XPMemberInfo FindMember(string name) => members.FirstOrDefault(m => m.Name == name) ?? members.FirstOrDefault(m => string.Equals(m.Name, name, StringComparison.OrdinalIgnoreCase));
        public XPMemberInfo GetMember(string name) => FindMember(name) ?? throw new InvalidOperationException("The member '" + name + "' is not found in " + FullName);

        public XPMemberInfo CreateMember(string name, Type type, bool isKey = false)
        {
            var m = new XPMemberInfo(this, name, type, isKey);
            members.Add(m);
            if (isKey) KeyProperty = m;
            return m;
        }

        public object CreateNewObject(Session session) =>
            IsDynamic ? new XPDataTableObject(session, this) : Activator.CreateInstance(ClassType, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { session }, null);

        public override string ToString() => FullName;
    }

    public class XPMemberInfo
    {
        readonly MemberInfo member;

        internal XPMemberInfo(XPClassInfo owner, MemberInfo member)
        {
            Owner = owner;
            this.member = member;
            Name = member.Name;
            MemberType = member is PropertyInfo p ? p.PropertyType : ((FieldInfo)member).FieldType;
            IsPublic = member is PropertyInfo pp ? pp.GetGetMethod() != null : ((FieldInfo)member).IsPublic;
            var key = member.GetCustomAttribute<KeyAttribute>();
            IsKey = key != null || (member.DeclaringType == typeof(XPObject) && Name == nameof(XPObject.Oid));
            IsAutoGenerate = key?.AutoGenerate ?? (member.DeclaringType == typeof(XPObject));
            MappingField = member.GetCustomAttribute<PersistentAttribute>()?.MapTo ?? Name;
            AssociationName = member.GetCustomAttribute<AssociationAttribute>()?.Name;
            IsAggregated = member.IsDefined(typeof(AggregatedAttribute));
            IsDelayed = member.IsDefined(typeof(DelayedAttribute));
            AliasExpression = member.GetCustomAttribute<PersistentAliasAttribute>()?.AliasExpression;
            IsAssociationList = typeof(XPBaseCollection).IsAssignableFrom(MemberType) || (AssociationName != null && typeof(IEnumerable).IsAssignableFrom(MemberType) && MemberType != typeof(string));
            if (IsAssociationList)
                CollectionElementType = MemberType.IsGenericType ? MemberType.GetGenericArguments()[0] : member.GetCustomAttribute<AssociationAttribute>()?.ElementType;
            bool writable = member is FieldInfo || ((PropertyInfo)member).GetSetMethod(true) != null;
            IsComposite = IsCompositeType(MemberType);
            IsPersistent = !IsAssociationList && AliasExpression == null && !member.IsDefined(typeof(NonPersistentAttribute))
                && (member.IsDefined(typeof(PersistentAttribute)) || member.IsDefined(typeof(KeyAttribute)) || member is FieldInfo || (writable && IsPublic && ((PropertyInfo)member).GetSetMethod() != null) || IsDelayed);
        }

        internal XPMemberInfo(XPClassInfo owner, string name, Type type, bool isKey)
        {
            Owner = owner; Name = MappingField = name; MemberType = type; IsKey = isKey; IsPersistent = true; IsPublic = true;
        }

        /// <summary>A struct kept as its fields (a composite key such as one of two columns).</summary>
        internal static bool IsCompositeType(Type t) =>
            t.IsValueType && !t.IsPrimitive && !t.IsEnum && t.Namespace != "System" && Nullable.GetUnderlyingType(t) == null;

        /// <summary>A field inside a struct member, read and written through that member.</summary>
        internal XPMemberInfo(XPMemberInfo composite, FieldInfo field)
        {
            Owner = composite.Owner; Name = composite.Name + "." + field.Name; MappingField = field.Name; MemberType = field.FieldType;
            AssociationName = field.GetCustomAttribute<AssociationAttribute>()?.Name;
            this.composite = composite; member = field;
        }
        readonly XPMemberInfo composite;

        public bool IsComposite { get; }
        public XPClassInfo Owner { get; }
        public string Name { get; }
        public string MappingField { get; }
        public Type MemberType { get; }
        public bool IsPublic { get; }
        public bool IsKey { get; }
        public bool IsAutoGenerate { get; }
        public bool IsPersistent { get; }
        public bool IsDelayed { get; }
        public bool IsAggregated { get; }
        public string AssociationName { get; }
        public bool IsAssociation => AssociationName != null;
        public bool IsAssociationList { get; }
        public Type CollectionElementType { get; }
        public string AliasExpression { get; }
        public bool IsAliased => AliasExpression != null;
        public bool IsReadOnly => member is PropertyInfo p && p.GetSetMethod(true) == null;
        public bool IsReference => typeof(XPBaseObject).IsAssignableFrom(MemberType);
        public XPClassInfo ReferenceType => IsReference ? Owner.Dictionary.GetClassInfo(MemberType) : null;
        public MemberInfo MemberInfo => member;

        public object GetValue(object obj)
        {
            if (member == null) return ((XPDataTableObject)obj).GetMemberValue(Name);
            if (composite != null) return ((FieldInfo)member).GetValue(composite.GetValue(obj));
            return member is PropertyInfo p ? p.GetValue(obj, null) : ((FieldInfo)member).GetValue(obj);
        }

        public void SetValue(object obj, object value)
        {
            if (member == null) { ((XPDataTableObject)obj).SetMemberValue(Name, value); return; }
            if (composite != null)
            {
                var box = composite.GetValue(obj);
                ((FieldInfo)member).SetValue(box, value);
                composite.SetValue(obj, box);
                return;
            }
            if (member is PropertyInfo p)
            {
                if (p.GetSetMethod(true) != null) p.SetValue(obj, value, null);
                else if (value is XPBaseObject || value == null || !IsReference) (obj as XPBaseObject)?.SetDelayed(Name, value);
            }
            else
            {
                var f = (FieldInfo)member;
                var old = f.GetValue(obj);
                f.SetValue(obj, value);
                if (obj is XPBaseObject xo && !xo.IsLoading && !Equals(old, value)) xo.FieldChanged(Name, old, value);
            }
        }

        /// <summary>
        /// Members made by CreateMember carry no attributes here, so this gives null for them and
        /// GetAttributeInfo throws; in XPO, attributes can be given to such members.
        /// </summary>
        public Attribute FindAttributeInfo(Type attributeType) => member?.GetCustomAttributes(attributeType, true).OfType<Attribute>().FirstOrDefault();
        public Attribute GetAttributeInfo(Type attributeType) => FindAttributeInfo(attributeType) ?? throw new InvalidOperationException("The member " + Name + " has no " + attributeType.Name);

        /// <summary>The member on the other side of a one-to-many association.</summary>
        internal XPMemberInfo GetAssociatedMember()
        {
            if (AssociationName == null) return null;
            var other = IsAssociationList ? Owner.Dictionary.GetClassInfo(CollectionElementType) : ReferenceType;
            var found = other?.Members.FirstOrDefault(m => m.AssociationName == AssociationName && m != this && (IsAssociationList ? !m.IsAssociationList : m.IsAssociationList));
            if (found != null || !IsAssociationList || other == null) return found;
            foreach (var c in other.Members.Where(m => m.IsComposite))
                foreach (var f in c.MemberType.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (f.GetCustomAttribute<AssociationAttribute>()?.Name == AssociationName) return new XPMemberInfo(c, f);
            return null;
        }

        public override string ToString() => Name;
    }

    internal sealed class XPMemberDescriptor : System.ComponentModel.PropertyDescriptor
    {
        readonly XPMemberInfo member;
        public XPMemberDescriptor(XPMemberInfo member) : base(member.Name, null) { this.member = member; }
        public override Type ComponentType => member.Owner.ClassType;
        public override bool IsReadOnly => member.IsReadOnly;
        public override Type PropertyType => member.MemberType;
        public override object GetValue(object component) => member.GetValue(component);
        public override void SetValue(object component, object value) => member.SetValue(component, value);
        public override bool CanResetValue(object component) => false;
        public override void ResetValue(object component) { }
        public override bool ShouldSerializeValue(object component) => false;
    }

    /// <summary>An object of a class built at run time; its values are kept by member name.</summary>
    public class XPDataTableObject : XPBaseObject, IMemberValueSource
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        readonly XPClassInfo classInfo;

        public XPDataTableObject(Session session, XPClassInfo classInfo) : base(session) { this.classInfo = classInfo; }
        public override XPClassInfo ClassInfo => classInfo;
        public override object GetMemberValue(string propertyName) => values.TryGetValue(propertyName, out var v) ? v : null;
        public override void SetMemberValue(string propertyName, object newValue) => values[propertyName] = newValue;
        bool IMemberValueSource.TryGetMemberValue(string name, out object value) => values.TryGetValue(name, out value);
    }

    /// <summary>Named by ValueConverter attributes only: the in-memory store keeps values as they are.</summary>
    public abstract class ValueConverter { }

    /// <summary>Named by ValueConverter attributes on image members; the store keeps the Image itself.</summary>
    public class ImageValueConverter : ValueConverter { }
}

// Stand-in for DevExpress.Xpo Session and UnitOfWork: keeps persistent objects in an in-memory store (one per
// connection string, MemoryStore below), finds them again by key and by criteria, links associations,
// deletes, and commits or rolls back a unit of work. Raw SQL (ExecuteScalar/Query/NonQuery/Sproc) goes to
// the SQL Server named by the data layer's connection string through SqlClient.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.Xpo.DB;
using DevExpress.Xpo.Metadata;

namespace DevExpress.Xpo
{
    internal sealed class MemoryStore
    {
        public sealed class Row { public Type Type; public XPClassInfo Class; public Dictionary<string, object> Values; }
        public sealed class Table { public readonly Dictionary<object, Row> Rows = new Dictionary<object, Row>(); public long LastId; }

        static readonly Dictionary<string, MemoryStore> stores = new Dictionary<string, MemoryStore>();
        readonly Dictionary<string, Table> tables = new Dictionary<string, Table>(StringComparer.OrdinalIgnoreCase);
        public readonly object Sync = new object();

        /// <summary>One store per database: connection strings naming the same server and database share it.</summary>
        /// <summary>The fields of a struct member (a composite key), references given as their keys.</summary>
        public static Dictionary<string, object> Flatten(object composite)
        {
            var d = new Dictionary<string, object>();
            foreach (var f in composite.GetType().GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic))
            {
                var v = f.GetValue(composite);
                d[f.Name] = v is XPBaseObject r ? r.Session.GetKeyValue(r) : v;
            }
            return d;
        }

        public static MemoryStore For(string connectionString)
        {
            string key = connectionString ?? "";
            try { var b = new SqlConnectionStringBuilder(SqlConnectionString(key)); key = (b.DataSource + "|" + b.InitialCatalog).ToUpperInvariant(); } catch (ArgumentException) { }
            lock (stores)
            {
                if (!stores.TryGetValue(key, out var s)) stores[key] = s = new MemoryStore();
                return s;
            }
        }
        /// <summary>The connection string less XPO's own "XpoProvider" entry, as SQL Server takes it.</summary>
        internal static string SqlConnectionString(string connectionString)
        {
            var b = new System.Data.Common.DbConnectionStringBuilder { ConnectionString = connectionString ?? "" };
            b.Remove("XpoProvider");
            return b.ConnectionString;
        }
        public Table Get(string name) { if (!tables.TryGetValue(name, out var t)) tables[name] = t = new Table(); return t; }
        public IEnumerable<KeyValuePair<string, Table>> Tables => tables;

        /// <summary>Keys compare as SQL Server does: numbers by value, text without case.</summary>
        public static object NormKey(object key)
        {
            switch (key)
            {
                case null: return null;
                case string s: return s.TrimEnd().ToUpperInvariant();
                case XPBaseObject o: return NormKey(o.Session.GetKeyValue(o));
                case Enum e: return Convert.ToInt64(e);
                case Guid g: return g;
                case IConvertible c when c.GetTypeCode() >= TypeCode.SByte && c.GetTypeCode() <= TypeCode.Decimal: return Convert.ToInt64(key);
                case Dictionary<string, object> parts: return string.Join("\u0001", parts.OrderBy(p => p.Key).Select(p => Convert.ToString(NormKey(p.Value), CultureInfo.InvariantCulture)));
                default: return XPMemberInfo.IsCompositeType(key.GetType()) ? NormKey(Flatten(key)) : key;
            }
        }
    }

    public enum PersistentCriteriaEvaluationBehavior { BeforeTransaction, InTransaction }

    public class Session : IDisposable, System.ComponentModel.ISupportInitialize
    {
        readonly Dictionary<(XPClassInfo, object), XPBaseObject> identity = new Dictionary<(XPClassInfo, object), XPBaseObject>();
        readonly List<XPBaseObject> toSave = new List<XPBaseObject>();
        readonly List<XPBaseObject> toDelete = new List<XPBaseObject>();
        readonly List<XPBaseObject> created = new List<XPBaseObject>();
        int materializing;
        bool explicitTransaction;
        SqlConnection connection;
        internal int Version;

        public Session() : this(XpoDefault.DataLayer) { }
        /// <summary>
        /// The disposeOnDisconnect objects are ignored here, whereas XPO disposes them when the
        /// session disconnects.
        /// </summary>
        public Session(IDataLayer layer, params IDisposable[] disposeOnDisconnect) { DataLayer = layer ?? XpoDefault.GetDataLayer(XpoDefault.ConnectionString, AutoCreateOption.None); }

        public IDataLayer DataLayer { get; }
        public XPDictionary Dictionary => DataLayer.Dictionary;
        /// <summary>
        /// Setting ConnectionString does nothing here; in XPO the setter points the session at a
        /// data store for the new string.
        /// </summary>
        public string ConnectionString { get => DataLayer.ConnectionString; set { } }
        public bool IsConnected => true;
        /// <summary>
        /// AutoCreateOption is stored but never read in this stub, so it has no effect on schema
        /// creation as it does in XPO.
        /// </summary>
        public AutoCreateOption AutoCreateOption { get; set; }
        public object UserId { get; set; }
        MemoryStore store;
        MemoryStore Store => store ?? (store = MemoryStore.For(DataLayer.ConnectionString));
        internal bool Materializing => materializing > 0;

        public virtual bool InTransaction => explicitTransaction;
        public event SessionManipulationEventHandler AfterCommitTransaction;

        /// <summary>An open SqlConnection on the data layer's connection string (raw SQL only; objects stay in memory).</summary>
        public IDbConnection Connection
        {
            get
            {
                if (connection == null) connection = new SqlConnection(MemoryStore.SqlConnectionString(ConnectionString));
                if (connection.State != ConnectionState.Open) connection.Open();
                return connection;
            }
        }
        /// <summary>
        /// Connect has an empty body here; in XPO it sets up the session's data layer from its
        /// connection string.
        /// </summary>
        public void Connect() { }
        public void Disconnect() { connection?.Dispose(); connection = null; }

        public XPClassInfo GetClassInfo(Type type) => Dictionary.GetClassInfo(type);
        public XPClassInfo GetClassInfo<T>() => Dictionary.GetClassInfo(typeof(T));
        public XPClassInfo GetClassInfo(object obj) => Dictionary.GetClassInfo(obj);

        public object GetKeyValue(object obj) => obj == null ? null : GetClassInfo(obj).KeyProperty?.GetValue(obj);

        // ---- change tracking ----

        internal void RegisterNew(XPBaseObject obj)
        {
            Version++;
            created.Add(obj);
            if (InTransaction && !toSave.Contains(obj)) toSave.Add(obj);
        }

        internal void MarkChanged(XPBaseObject obj)
        {
            if (InTransaction && !obj.isDeleted && !toSave.Contains(obj)) toSave.Add(obj);
        }

        internal void LinkAssociation(XPBaseObject obj, string member, object oldValue, object newValue)
        {
            if (oldValue is XPBaseObject || newValue is XPBaseObject) Version++;
        }

        public bool IsNewObject(object obj) => obj is XPBaseObject o && o.isNew;
        public bool IsObjectToSave(object obj) => obj is XPBaseObject o && toSave.Contains(o);
        public ICollection GetObjectsToSave() => toSave.ToList();
        /// <summary>
        /// includeParent is ignored, and the same list is returned as for the overload without it.
        /// </summary>
        public ICollection GetObjectsToSave(bool includeParent) => GetObjectsToSave();
        public void RemoveFromSaveList(object obj) { if (obj is XPBaseObject o) toSave.Remove(o); }

        // ---- transactions ----

        public virtual void BeginTransaction() => explicitTransaction = true;

        public virtual void CommitTransaction()
        {
            Flush(toSave.ToList());
            explicitTransaction = false;
            AfterCommitTransaction?.Invoke(this, new SessionManipulationEventArgs(this));
        }

        public virtual void CommitChanges() => CommitTransaction();

        public virtual void RollbackTransaction()
        {
            var changed = toSave.Concat(toDelete).Distinct().ToList();
            toSave.Clear(); toDelete.Clear();
            explicitTransaction = false;
            foreach (var o in changed)
            {
                o.isDeleted = false;
                if (!o.isNew) Reload(o);
            }
            foreach (var o in created) o.isDeleted = true;
            created.Clear();
            Version++;
        }

        public void DropChanges() => RollbackTransaction();

        public virtual void Save(object obj)
        {
            if (!(obj is XPBaseObject o) || o.isDeleted) return;
            if (InTransaction) { if (!toSave.Contains(o)) toSave.Add(o); }
            else Flush(new List<XPBaseObject> { o });
        }
        public void Save(ICollection objects) { foreach (var o in objects.Cast<object>().ToList()) Save(o); }

        public virtual void Delete(object obj)
        {
            if (!(obj is XPBaseObject o) || o.isDeleted) return;
            o.FireDeleting();
            foreach (var m in o.ClassInfo.CollectionProperties.ToList())
            {
                var back = m.GetAssociatedMember();
                foreach (var child in ((IEnumerable)m.GetValue(o)).Cast<object>().ToList())
                    if (m.IsAggregated) Delete(child);
                    else if (back != null && child is XPBaseObject c && !c.isDeleted) { back.SetValue(c, null); if (!InTransaction && !c.isNew) Save(c); }
            }
            o.isDeleted = true;
            Version++;
            toSave.Remove(o);
            if (o.isNew) { created.Remove(o); o.FireDeleted(); return; }
            toDelete.Add(o);
            if (InTransaction) return;
            try { Flush(new List<XPBaseObject>()); }
            catch { toDelete.Remove(o); o.isDeleted = false; throw; }
        }
        public void Delete(ICollection objects) { foreach (var o in objects.Cast<object>().ToList()) Delete(o); }

        /// <summary>Writes the objects (and new objects they refer to) to the store, calling OnSaving/OnSaved.</summary>
        int flushing;
        /// <summary>True while CommitChanges writes the changed objects (their OnSaving/OnSaved run).</summary>
        public bool IsObjectsSaving => flushing > 0;

        internal void Flush(List<XPBaseObject> objects)
        {
            flushing++;
            try { FlushObjects(objects); } finally { flushing--; }
        }

        void FlushObjects(List<XPBaseObject> objects)
        {
            var done = new HashSet<XPBaseObject>();
            for (var pending = objects.ToList(); pending.Count > 0; pending = toSave.Where(x => !done.Contains(x)).ToList())
                foreach (var o in pending) { done.Add(o); if (!o.isDeleted) o.FireSaving(); }
            var all = done.Where(o => !o.isDeleted).ToList();
            for (int i = 0; i < all.Count; i++)
                foreach (var m in all[i].ClassInfo.PersistentProperties.Where(m => m.IsReference))
                    if (m.GetValue(all[i]) is XPBaseObject r && r.isNew && !r.isDeleted && !all.Contains(r)) all.Add(r);
            var deletes = toDelete.ToList();
            lock (Store.Sync)
            {
                foreach (var o in all) AssignKey(o);
                CheckReferences(deletes, all);
                foreach (var o in all) Write(o);
                foreach (var d in deletes) Remove(d);
            }
            foreach (var o in all) toSave.Remove(o);
            foreach (var d in deletes) { toDelete.Remove(d); d.FireDeleted(); }
            Version++;
            foreach (var o in all) o.FireSaved();
        }

        void AssignKey(XPBaseObject o)
        {
            var key = o.ClassInfo.KeyProperty ?? throw new InvalidOperationException(o.ClassInfo.FullName + " has no key member");
            var v = key.GetValue(o);
            var table = Store.Get(o.ClassInfo.TableName);
            if (key.IsAutoGenerate && (v == null || (v is Guid g && g == Guid.Empty) || (v is IConvertible && !(v is string) && Convert.ToInt64(v) <= 0)))
            {
                if (key.MemberType == typeof(Guid)) v = Guid.NewGuid();
                else v = Convert.ChangeType(++table.LastId, Nullable.GetUnderlyingType(key.MemberType) ?? key.MemberType);
                o.loading = true;
                try { key.SetValue(o, v); } finally { o.loading = false; }
            }
            if (v is IConvertible c && c.GetTypeCode() >= TypeCode.SByte && c.GetTypeCode() <= TypeCode.UInt64) table.LastId = Math.Max(table.LastId, Convert.ToInt64(v));
            if (o.isNew && table.Rows.ContainsKey(MemoryStore.NormKey(v)))
                throw new DB.Exceptions.ConstraintViolationException("INSERT " + o.ClassInfo.TableName, Convert.ToString(v),
                    new InvalidOperationException("A " + o.ClassInfo.FullName + " with the key " + v + " is already kept."));
        }

        /// <summary>A deleted object that a kept (or now written) object still refers to fails as a foreign key would.</summary>
        void CheckReferences(List<XPBaseObject> deletes, List<XPBaseObject> writes)
        {
            if (deletes.Count == 0) return;
            var gone = new HashSet<(string, object)>(deletes.Where(d => d.storedKey != null).Select(d => (d.ClassInfo.TableName.ToUpperInvariant(), d.storedKey)));
            var written = writes.ToDictionary(w => (w.ClassInfo.TableName.ToUpperInvariant(), MemoryStore.NormKey(GetKeyValue(w))));
            void Check(XPClassInfo ci, object key, Func<XPMemberInfo, object> value)
            {
                foreach (var m in ci.PersistentProperties.Where(m => m.IsReference))
                {
                    var v = value(m);
                    if (v is XPBaseObject r) v = GetKeyValue(r);
                    if (v != null && gone.Contains((m.ReferenceType.TableName.ToUpperInvariant(), MemoryStore.NormKey(v))))
                        throw new DB.Exceptions.ConstraintViolationException("DELETE " + m.ReferenceType.TableName, Convert.ToString(v),
                            new InvalidOperationException("The object " + m.ReferenceType.FullName + " (" + v + ") is still referenced by " + ci.FullName + " (" + key + ")." + m.Name));
                }
            }
            foreach (var t in Store.Tables)
                foreach (var r in t.Value.Rows)
                {
                    var tk = (t.Key.ToUpperInvariant(), r.Key);
                    if (gone.Contains(tk)) continue;
                    if (written.TryGetValue(tk, out var w)) Check(w.ClassInfo, r.Key, m => m.GetValue(w));
                    else Check(r.Value.Class, r.Key, m => r.Value.Values.TryGetValue(m.MappingField, out var v) ? v : null);
                }
            foreach (var w in writes.Where(w => w.isNew)) Check(w.ClassInfo, GetKeyValue(w), m => m.GetValue(w));
        }

        void Write(XPBaseObject o)
        {
            var ci = o.ClassInfo;
            var table = Store.Get(ci.TableName);
            var nkey = MemoryStore.NormKey(GetKeyValue(o));
            if (o.storedKey != null && !Equals(o.storedKey, nkey)) table.Rows.Remove(o.storedKey);
            var values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            foreach (var m in ci.PersistentProperties)
            {
                var v = m.GetValue(o);
                values[m.MappingField] = v is XPBaseObject r ? GetKeyValue(r) : m.IsComposite && v != null ? MemoryStore.Flatten(v) : v;
            }
            table.Rows[nkey] = new MemoryStore.Row { Type = o.GetType(), Class = ci, Values = values };
            if (o.storedKey != null) identity.Remove((ci, o.storedKey));
            identity[(ci, nkey)] = o;
            o.storedKey = nkey;
            o.isNew = false;
            created.Remove(o);
        }

        void Remove(XPBaseObject o)
        {
            if (o.storedKey == null) return;
            lock (Store.Sync) Store.Get(o.ClassInfo.TableName).Rows.Remove(o.storedKey);
            identity.Remove((o.ClassInfo, o.storedKey));
            o.storedKey = null;
        }

        // ---- loading ----

        XPBaseObject Materialize(XPClassInfo ci, object nkey, MemoryStore.Row row)
        {
            if (!ci.IsDynamic && row.Type != ci.ClassType && ci.ClassType.IsAssignableFrom(row.Type)) ci = Dictionary.GetClassInfo(row.Type);
            if (identity.TryGetValue((ci, nkey), out var o)) return o;
            materializing++;
            try { o = (XPBaseObject)ci.CreateNewObject(this); }
            finally { materializing--; }
            o.storedKey = nkey;
            identity[(ci, nkey)] = o;
            Fill(o, row);
            o.FireLoaded();
            return o;
        }

        void Fill(XPBaseObject o, MemoryStore.Row row)
        {
            o.loading = true;
            try
            {
                foreach (var m in o.ClassInfo.PersistentProperties)
                    if (row.Values.TryGetValue(m.MappingField, out var raw))
                        m.SetValue(o, raw is Dictionary<string, object> parts ? Compose(m.MemberType, parts) : m.IsReference ? Resolve(m.MemberType, raw) : ConvertValue(raw, m.MemberType));
            }
            finally { o.loading = false; }
        }

        object Resolve(Type type, object key) => Fetch(GetClassInfo(type), key, false);

        object Compose(Type type, Dictionary<string, object> parts)
        {
            var c = Activator.CreateInstance(type);
            foreach (var f in type.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic))
                if (parts.TryGetValue(f.Name, out var v))
                    f.SetValue(c, typeof(XPBaseObject).IsAssignableFrom(f.FieldType) ? Resolve(f.FieldType, v) : ConvertValue(v, f.FieldType));
            return c;
        }

        internal object ConvertValue(object v, Type type)
        {
            if (v == null || v is DBNull) return type.IsValueType && Nullable.GetUnderlyingType(type) == null ? Activator.CreateInstance(type) : null;
            var t = Nullable.GetUnderlyingType(type) ?? type;
            if (t.IsInstanceOfType(v)) return v;
            if (t.IsEnum) return Enum.ToObject(t, Convert.ChangeType(v, Enum.GetUnderlyingType(t), CultureInfo.InvariantCulture));
            if (t == typeof(Guid)) return Guid.Parse(v.ToString());
            return v is IConvertible && typeof(IConvertible).IsAssignableFrom(t) ? Convert.ChangeType(v, t, CultureInfo.InvariantCulture) : v;
        }

        bool Compatible(XPClassInfo ci, MemoryStore.Row row) =>
            ci.IsDynamic || ci.ClassType.IsAssignableFrom(row.Type) || !row.Type.IsAssignableFrom(ci.ClassType);

        /// <summary>The live objects of a class: the kept ones and (in transaction) the new ones, less the deleted.</summary>
        internal List<object> Objects(XPClassInfo ci, PersistentCriteriaEvaluationBehavior behavior = PersistentCriteriaEvaluationBehavior.InTransaction, bool allNew = false)
        {
            List<KeyValuePair<object, MemoryStore.Row>> rows;
            lock (Store.Sync) rows = Store.Get(ci.TableName).Rows.Where(r => Compatible(ci, r.Value)).ToList();
            rows.Sort((a, b) => CriteriaEvaluator.Compare(a.Key, b.Key));
            var result = new List<object>();
            foreach (var r in rows)
            {
                var o = Materialize(ci, r.Key, r.Value);
                if (!o.isDeleted || behavior == PersistentCriteriaEvaluationBehavior.BeforeTransaction) result.Add(o);
            }
            if (behavior == PersistentCriteriaEvaluationBehavior.InTransaction)
                foreach (var o in (allNew ? created : toSave).Where(o => o.isNew && !o.isDeleted && (ci.IsDynamic ? o.ClassInfo == ci : ci.ClassType.IsInstanceOfType(o))).ToList())
                    result.Add(o);
            return result;
        }

        internal IEnumerable<object> Select(XPClassInfo ci, CriteriaOperator criteria, SortingCollection sorting, int skip, int top,
            PersistentCriteriaEvaluationBehavior behavior = PersistentCriteriaEvaluationBehavior.InTransaction)
        {
            IEnumerable<object> q = Objects(ci, behavior).Where(o => CriteriaEvaluator.Fit(criteria, o));
            if (sorting != null && sorting.Count > 0) q = sorting.Apply(q);
            if (skip > 0) q = q.Skip(skip);
            if (top > 0) q = q.Take(top);
            return q.ToList();
        }

        public object GetObjectByKey(XPClassInfo classInfo, object id) => GetObjectByKey(classInfo, id, false);

        /// <summary>With alwaysGetFromDb the kept row is read again (a row gone from the store gives null).</summary>
        public object GetObjectByKey(XPClassInfo classInfo, object id, bool alwaysGetFromDb)
        {
            var o = Fetch(classInfo, id, alwaysGetFromDb);
            return o == null || o.isDeleted ? null : o;
        }

        XPBaseObject Fetch(XPClassInfo classInfo, object id, bool fromStore)
        {
            if (id == null || id is DBNull) return null;
            var nkey = MemoryStore.NormKey(id);
            if (!fromStore && identity.TryGetValue((classInfo, nkey), out var o)) return o;
            var fresh = created.FirstOrDefault(n => n.isNew && !n.isDeleted && classInfo.ClassType.IsInstanceOfType(n) && Equals(MemoryStore.NormKey(GetKeyValue(n)), nkey));
            if (fresh != null) return fresh;
            MemoryStore.Row row;
            lock (Store.Sync) Store.Get(classInfo.TableName).Rows.TryGetValue(nkey, out row);
            if (row == null || !Compatible(classInfo, row)) return fromStore || !identity.TryGetValue((classInfo, nkey), out o) ? null : o;
            bool known = identity.TryGetValue((classInfo, nkey), out o);
            o = Materialize(classInfo, nkey, row);
            if (known && fromStore && !toSave.Contains(o)) Fill(o, row);
            return o;
        }
        public object GetObjectByKey(Type type, object id) => GetObjectByKey(GetClassInfo(type), id);
        /// <summary>
        /// alwaysGetFromDb is ignored here, so a loaded object is returned without its kept row
        /// being read again. The XPClassInfo overload above and XPO both honour the flag.
        /// </summary>
        public object GetObjectByKey(Type type, object id, bool alwaysGetFromDb) => GetObjectByKey(type, id);
        public T GetObjectByKey<T>(object id) => (T)GetObjectByKey(typeof(T), id);
        /// <summary>
        /// alwaysGetFromDb is ignored here, as in the Type overload, unlike XPO, where it rereads
        /// the row.
        /// </summary>
        public T GetObjectByKey<T>(object id, bool alwaysGetFromDb) => GetObjectByKey<T>(id);
        public object GetLoadedObjectByKey(XPClassInfo classInfo, object id) => identity.TryGetValue((classInfo, MemoryStore.NormKey(id)), out var o) && !o.isDeleted ? o : null;
        public T GetLoadedObjectByKey<T>(object id) => (T)GetLoadedObjectByKey(GetClassInfo(typeof(T)), id);

        public object FindObject(XPClassInfo classInfo, CriteriaOperator criteria) => Select(classInfo, criteria, null, 0, 1).FirstOrDefault();
        /// <summary>
        /// selectDeleted is ignored, so objects marked deleted are never found this way, whereas
        /// XPO can return them.
        /// </summary>
        public object FindObject(XPClassInfo classInfo, CriteriaOperator criteria, bool selectDeleted) => FindObject(classInfo, criteria);
        public object FindObject(Type type, CriteriaOperator criteria) => FindObject(GetClassInfo(type), criteria);
        /// <summary>
        /// selectDeleted is ignored, as in the XPClassInfo overload above.
        /// </summary>
        public object FindObject(Type type, CriteriaOperator criteria, bool selectDeleted) => FindObject(type, criteria);
        public object FindObject(PersistentCriteriaEvaluationBehavior behavior, Type type, CriteriaOperator criteria) => Select(GetClassInfo(type), criteria, null, 0, 1, behavior).FirstOrDefault();
        public T FindObject<T>(CriteriaOperator criteria) => (T)FindObject(typeof(T), criteria);
        /// <summary>
        /// selectDeleted is ignored; deleted objects are not returned even when it is true.
        /// </summary>
        public T FindObject<T>(CriteriaOperator criteria, bool selectDeleted) => FindObject<T>(criteria);
        public T FindObject<T>(PersistentCriteriaEvaluationBehavior behavior, CriteriaOperator criteria) => (T)FindObject(behavior, typeof(T), criteria);

        /// <summary>
        /// selectDeleted and force are both ignored, so deleted objects are always left out.
        /// </summary>
        public ICollection GetObjects(XPClassInfo classInfo, CriteriaOperator criteria, SortingCollection sorting, int topSelectedRecords, bool selectDeleted, bool force)
            => Select(classInfo, criteria, sorting, 0, topSelectedRecords).ToList();
        /// <summary>
        /// selectDeleted and force are ignored here too; only the skip, top, criteria and sorting
        /// arguments take effect.
        /// </summary>
        public ICollection GetObjects(XPClassInfo classInfo, CriteriaOperator criteria, SortingCollection sorting, int skipSelectedRecords, int topSelectedRecords, bool selectDeleted, bool force)
            => Select(classInfo, criteria, sorting, skipSelectedRecords, topSelectedRecords).ToList();

        /// <summary>Evaluates an expression over the objects that fit the criteria; aggregate names (Count, Sum, Max ...) run over the set.</summary>
        public object Evaluate(XPClassInfo classInfo, CriteriaOperator expression, CriteriaOperator criteria)
        {
            var set = Select(classInfo, criteria, null, 0, 0).ToList();
            var wrap = new AggregateHolder(set);
            if (expression is AggregateOperand a && ReferenceEquals(a.CollectionProperty, null))
                return CriteriaEvaluator.Evaluate(new AggregateOperand(new OperandProperty(nameof(AggregateHolder.Items)), a.AggregatedExpression, a.AggregateType, a.Condition), wrap);
            if (expression is FunctionOperator f && Enum.TryParse(f.OperatorType == FunctionOperatorType.Custom ? (f.Operands[0] as OperandValue)?.Value as string : f.OperatorType.ToString(), true, out Aggregate agg)
                && (f.OperatorType == FunctionOperatorType.Custom || f.Operands.Count == 1))
            {
                var arg = f.OperatorType == FunctionOperatorType.Custom ? f.Operands.Skip(1).FirstOrDefault() : f.Operands[0];
                return CriteriaEvaluator.Evaluate(new AggregateOperand(new OperandProperty(nameof(AggregateHolder.Items)), arg, agg, null), wrap);
            }
            return set.Count == 0 ? null : CriteriaEvaluator.Evaluate(expression, set[0]);
        }
        public object Evaluate(Type type, CriteriaOperator expression, CriteriaOperator criteria) => Evaluate(GetClassInfo(type), expression, criteria);

        sealed class AggregateHolder { public AggregateHolder(List<object> items) { Items = items; } public List<object> Items { get; } }

        public void Reload(object obj)
        {
            if (!(obj is XPBaseObject o) || o.storedKey == null) return;
            MemoryStore.Row row;
            lock (Store.Sync) Store.Get(o.ClassInfo.TableName).Rows.TryGetValue(o.storedKey, out row);
            if (row != null) { o.isDeleted = false; Fill(o, row); }
            Version++;
        }
        /// <summary>
        /// forceAggregatesReload is ignored; only the object's own row is refilled.
        /// </summary>
        public void Reload(object obj, bool forceAggregatesReload) => Reload(obj);
        public void ReloadChangedObjects() { foreach (var o in toSave.Concat(toDelete).ToList()) Reload(o); }

        public void DropIdentityMap()
        {
            identity.Clear();
            Version++;
        }

        // ---- raw SQL on the server named by the connection string ----

        SqlCommand Command(string sql, string[] parameterNames, object[] parameterValues, CommandType type = CommandType.Text)
        {
            var cmd = new SqlCommand(sql, (SqlConnection)Connection) { CommandType = type };
            for (int i = 0; parameterValues != null && i < parameterValues.Length; i++)
                cmd.Parameters.AddWithValue(parameterNames != null && i < parameterNames.Length ? parameterNames[i] : "@p" + i, parameterValues[i] ?? DBNull.Value);
            return cmd;
        }
        SqlCommand Command(string sql, QueryParameterCollection parameters, string[] names = null)
            => Command(sql, names, parameters?.Select(p => p.Value).ToArray());

        public object ExecuteScalar(string sql) => Scalar(Command(sql, null, null));
        public object ExecuteScalar(string sql, QueryParameterCollection parameters) => Scalar(Command(sql, parameters));
        public object ExecuteScalar(string sql, string[] parameterNames, object[] parameterValues) => Scalar(Command(sql, parameterNames, parameterValues));
        static object Scalar(SqlCommand cmd) { using (cmd) { var r = cmd.ExecuteScalar(); return r is DBNull ? null : r; } }

        public int ExecuteNonQuery(string sql) { using (var c = Command(sql, null, null)) return c.ExecuteNonQuery(); }
        public int ExecuteNonQuery(string sql, QueryParameterCollection parameters) { using (var c = Command(sql, parameters)) return c.ExecuteNonQuery(); }
        public int ExecuteNonQuery(string sql, string[] parameterNames, object[] parameterValues) { using (var c = Command(sql, parameterNames, parameterValues)) return c.ExecuteNonQuery(); }

        public SelectedData ExecuteQuery(string sql) => Query(Command(sql, null, null), false);
        public SelectedData ExecuteQuery(string sql, QueryParameterCollection parameters) => Query(Command(sql, parameters), false);
        public SelectedData ExecuteQuery(string sql, string[] parameterNames, object[] parameterValues) => Query(Command(sql, parameterNames, parameterValues), false);
        /// <summary>Values bound in order to the parameters @p0, @p1 ... of the SQL.</summary>
        public SelectedData ExecuteQuery(string sql, object[] parameterValues) => Query(Command(sql, null, parameterValues), false);
        /// <summary>A session placed on a form by the designer: nothing to do while the form initializes.</summary>
        public void BeginInit() { }
        public void EndInit() { }
        public SelectedData ExecuteQueryWithMetadata(string sql) => Query(Command(sql, null, null), true);
        /// <summary>Runs the SQL and makes an object of T from each row: columns go to members of the same name, else by position.</summary>
        public ICollection<T> GetObjectsFromQuery<T>(string sql)
        {
            var ci = GetClassInfo(typeof(T));
            var props = ci.PersistentProperties.ToList();
            var list = new List<T>();
            using (var cmd = Command(sql, null, null))
            using (var r = cmd.ExecuteReader())
                while (r.Read())
                {
                    XPBaseObject o;
                    materializing++;
                    try { o = (XPBaseObject)ci.CreateNewObject(this); } finally { materializing--; }
                    o.loading = true;
                    for (int i = 0; i < r.FieldCount; i++)
                    {
                        var m = ci.FindMember(r.GetName(i)) ?? (i < props.Count ? props[i] : null);
                        if (m != null && m.IsPersistent) m.SetValue(o, ConvertValue(r.GetValue(i), m.MemberType));
                    }
                    o.loading = false;
                    o.storedKey = MemoryStore.NormKey(GetKeyValue(o));
                    list.Add((T)(object)o);
                }
            return list;
        }

        public SelectedData ExecuteSproc(string procedure, params OperandValue[] parameters) =>
            Query(Command(procedure, null, parameters.Select(p => p.Value).ToArray(), CommandType.StoredProcedure), false);

        /// <summary>Reads every result set; with metadata, each set is preceded by one of column names and types.</summary>
        static SelectedData Query(SqlCommand cmd, bool withMetadata)
        {
            var sets = new List<SelectStatementResult>();
            using (cmd)
            using (var r = cmd.ExecuteReader())
                do
                {
                    if (withMetadata)
                        sets.Add(new SelectStatementResult(Enumerable.Range(0, r.FieldCount).Select(i => new SelectStatementResultRow(new object[] { r.GetName(i), r.GetDataTypeName(i), DBColumn.GetColumnType(r.GetFieldType(i)).ToString() })).ToArray()));
                    var rows = new List<SelectStatementResultRow>();
                    while (r.Read())
                    {
                        var vals = new object[r.FieldCount];
                        r.GetValues(vals);
                        rows.Add(new SelectStatementResultRow(vals.Select(v => v is DBNull ? null : v).ToArray()));
                    }
                    sets.Add(new SelectStatementResult(rows.ToArray()));
                } while (r.NextResult());
            return new SelectedData(sets.ToArray());
        }

        public virtual void Dispose()
        {
            Disconnect();
        }
        /// <summary>A LINQ query over the session's objects of T.</summary>
        public XPQuery<T> Query<T>() => new XPQuery<T>(this);
    }

    public class UnitOfWork : Session
    {
        public UnitOfWork() { }
        public UnitOfWork(IDataLayer layer, params IDisposable[] disposeOnDisconnect) : base(layer, disposeOnDisconnect) { }
        public override bool InTransaction => true;
        public override void BeginTransaction() { }
    }

    /// <summary>
    /// ExplicitUnitOfWork behaves exactly as UnitOfWork in this stub, whereas XPO's
    /// ExplicitUnitOfWork holds a database transaction open on its connection.
    /// </summary>
    public class ExplicitUnitOfWork : UnitOfWork
    {
        public ExplicitUnitOfWork() { }
        public ExplicitUnitOfWork(IDataLayer layer, params IDisposable[] disposeOnDisconnect) : base(layer, disposeOnDisconnect) { }
    }

    public delegate void SessionManipulationEventHandler(object sender, SessionManipulationEventArgs e);

    public class SessionManipulationEventArgs : EventArgs
    {
        public SessionManipulationEventArgs(Session session) { Session = session; }
        public Session Session { get; }
    }

    public interface IDataLayer : IDisposable
    {
        XPDictionary Dictionary { get; }
        string ConnectionString { get; }
        IDataStore ConnectionProvider { get; }
    }

    /// <summary>A data layer over the in-memory store of its connection string.</summary>
    public class SimpleDataLayer : IDataLayer
    {
        public SimpleDataLayer(IDataStore provider) : this(new ReflectionDictionary(), provider) { }
        public SimpleDataLayer(XPDictionary dictionary, IDataStore provider)
        {
            Dictionary = dictionary ?? new ReflectionDictionary();
            ConnectionProvider = provider;
            ConnectionString = (provider as DataStoreConnection)?.ConnectionString ?? XpoDefault.ConnectionString;
        }
        public XPDictionary Dictionary { get; }
        public string ConnectionString { get; }
        public IDataStore ConnectionProvider { get; }
        /// <summary>
        /// Dispose has an empty body here, so the provider is not disposed as it is in XPO.
        /// </summary>
        public void Dispose() { }
    }

    /// <summary>
    /// ThreadSafeDataLayer adds no locking or behaviour of its own over SimpleDataLayer here,
    /// unlike XPO's thread-safe layer.
    /// </summary>
    public class ThreadSafeDataLayer : SimpleDataLayer
    {
        public ThreadSafeDataLayer(IDataStore provider) : base(provider) { }
        public ThreadSafeDataLayer(XPDictionary dictionary, IDataStore provider) : base(dictionary, provider) { }
    }

    public static class XpoDefault
    {
        static IDataLayer dataLayer;
        static Session session;
        public static string ConnectionString { get; set; } = "";
        public static IDataLayer DataLayer { get => dataLayer; set => dataLayer = value; }
        public static Session Session
        {
            get => session ?? (session = new Session(DataLayer));
            set => session = value;
        }
        public static XPDictionary Dictionary { get; set; } = new ReflectionDictionary();
        public static IDataStore GetConnectionProvider(string connectionString, AutoCreateOption autoCreateOption) => new DataStoreConnection(connectionString, autoCreateOption);
        public static IDataStore GetConnectionProvider(string connectionString, AutoCreateOption autoCreateOption, out IDisposable[] objectsToDisposeOnDisconnect)
        {
            // Nothing to dispose is ever reported here, because the array is always empty.
            objectsToDisposeOnDisconnect = new IDisposable[0];
            return GetConnectionProvider(connectionString, autoCreateOption);
        }
        public static IDataLayer GetDataLayer(string connectionString, AutoCreateOption autoCreateOption) =>
            new SimpleDataLayer(Dictionary, GetConnectionProvider(connectionString, autoCreateOption));
        public static IDataLayer GetDataLayer(string connectionString, XPDictionary dictionary, AutoCreateOption autoCreateOption) =>
            new SimpleDataLayer(dictionary, GetConnectionProvider(connectionString, autoCreateOption));
    }
}

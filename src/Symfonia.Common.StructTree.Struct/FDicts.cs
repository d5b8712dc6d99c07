/*
 * Reads and saves dictionaries, which are rows of SSCommon.STElementKinds with extended
 * attributes, and the elements that belong to them. Each public call returns an IResult and hands
 * data back through out parameters. Every database step runs inside Store.Do, so the tables are
 * ensured first and any exception goes into the result instead of being thrown. Saving a
 * dictionary checks the add right for new ones, raises DictionaryChanging with the stored version,
 * then writes the kind row through FElementKind before its 'K' and 'D' attributes. Saving or
 * deleting an element raises ElementChanging first and, only after the write succeeds, calls the
 * handlers registered for the element's kind guid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Symfonia.Common.DAL;
using Symfonia.Common.Defs;
using Symfonia.Common.Users;

namespace Symfonia.Common.StructTree.Struct
{
    /// <summary>Dictionaries: element kinds with attributes, found by identifier or shortcut, and saved.</summary>
    public static class FDicts
    {
        /// <summary>
        /// Uses the same column list that Store.ReadKind reads, and the trailing space lets a WHERE
        /// clause be appended directly.
        /// </summary>
        private const string Select = "SELECT " + Store.KindColumns + " FROM SSCommon.STElementKinds ";

        /// <summary>The right to add a dictionary.</summary>
        public static readonly PermissionRequest AddDictPermissionRequest =
            new PermissionRequest(new CIdentifier(new Guid("{5A1D7E10-0000-4000-8000-00000000D001}")));

        /// <summary>Raised before a dictionary is changed; a handler may cancel the change.</summary>
        public static event EventHandler<CancelDictionaryChangingEventArgs> DictionaryChanging;

        /// <summary>
        /// Shared lookup for the GetDict methods: it reads the first matching kind row as a CDict,
        /// then loads the dictionary's own attributes (owner type 'K') and the attributes its
        /// elements carry ('D'), both keyed by the integer id.
        /// </summary>
        private static IResult Get(string name, string where, object arg, out IDict dict)
        {
            // Captured by the lambda because an out parameter cannot be used inside one; dict is
            // assigned from it after Store.Do returns.
            CDict found = null;
            var result = Store.Do("FDicts." + name, () =>
            {
                found = DALSql.Query(Select + where, Store.ReadKind<CDict>, arg).FirstOrDefault();
                // When no row matched there is no id to read attributes for.
                if (found == null) return;
                found.ExtendedAttributes = Store.ReadAttributeArray('K', found.Id.IntId);
                found.ElementAttributes = Store.ReadAttributeArray('D', found.Id.IntId);
            });
            // A missing row is a warning, not an exception, and dict comes back null; when the
            // query itself failed the result already holds that error, so no warning is added.
            if (result.Success && found == null) result.Add(new ElementKindNotFoundWarning(arg?.ToString()));
            dict = found;
            return result;
        }

        /// <summary>The dictionary; when there is none, null with a warning.</summary>
        public static IResult GetDict(IIdentifier id, out IDict dict)
            => id != null && id.GuidId != Guid.Empty
                ? Get(nameof(GetDict), "WHERE Guid = @p0", id.GuidId, out dict)
                : Get(nameof(GetDict), "WHERE ElementKindId = @p0", id?.IntId ?? 0, out dict);

        /// <summary>
        /// Always looks up by guid, so an empty guid is queried as given rather than falling back
        /// to an integer id.
        /// </summary>
        public static IResult GetDictByGuid(Guid guid, out IDict dict) => Get(nameof(GetDictByGuid), "WHERE Guid = @p0", guid, out dict);

        /// <summary>
        /// Counts matching rows instead of loading the dictionary, so no attributes are read and a
        /// missing dictionary gives false without a warning; if the query fails, exists stays false
        /// and the error is in the result.
        /// </summary>
        public static IResult DictionaryExists(Guid guid, out bool exists)
        {
            bool found = false;
            var result = Store.Do("FDicts.DictionaryExists", () =>
                found = Convert.ToInt32(DALSql.Scalar("SELECT COUNT(*) FROM SSCommon.STElementKinds WHERE Guid = @p0", guid)) > 0);
            exists = found;
            return result;
        }

        /// <summary>The dictionary; when there is none, null with a warning.</summary>
        public static IResult GetDictByShortcut(string shortcut, out IDict dict) => Get(nameof(GetDictByShortcut), "WHERE Shortcut = @p0", shortcut, out dict);

        /// <summary>
        /// Saves the dictionary with its attributes. A new one needs the right to add dictionaries;
        /// a handler of <see cref="DictionaryChanging"/> may refuse any change.
        /// </summary>
        public static IResult SaveDict(IDict dict)
        {
            var result = new CResult("FDicts.SaveDict");
            // A dictionary built with only a guid, as by CDict(guid, ...), counts as new, and
            // SaveElementKind then inserts it under that guid.
            bool isNew = dict.Id == null || dict.Id.IntId == 0;
            if (isNew)
            {
                // The add right is checked only for new dictionaries; a failed check stops the
                // save, while a refused right adds an UnauthorizedAccessException.
                if (result.Check(FPermissions.VerifyAccess(AddDictPermissionRequest, out bool granted)).Error) return result;
                if (!granted) return result.Add(new UnauthorizedAccessException("Brak uprawnień do dodawania słowników."));
            }
            IDict old = null;
            // On update the stored version is loaded so DictionaryChanging handlers can compare
            // old and new; on insert old stays null.
            if (!isNew && result.Check(GetDict(dict.Id, out old)).Error) return result;
            var args = new CancelDictionaryChangingEventArgs(old, dict, isNew ? DataChangeType.Insert : DataChangeType.Update);
            // The sender is null because the class is static; the save stops on Cancel as the
            // handlers leave it, before any row is written.
            DictionaryChanging?.Invoke(null, args);
            if (args.Cancel) return result.Add(new OperationCanceledException(args.CancelReason));
            // The kind row is written first because, for a new dictionary, this assigns dict.Id,
            // whose IntId the attribute writes below need.
            if (result.Check(FElementKind.SaveElementKind(dict)).Error) return result;
            // Attributes are written in a separate Store.Do, so if this step fails the kind row is
            // already saved.
            result.Check(Store.Do("FDicts.SaveDict", () =>
            {
                // Each call deletes the owner's attribute rows and inserts the given ones, so the
                // arrays replace what was stored.
                Store.WriteAttributes('K', dict.Id.IntId, dict.ExtendedAttributes);
                Store.WriteAttributes('D', dict.Id.IntId, dict.ElementAttributes);
            }));
            return result;
        }
    }

    /// <summary>Elements of dictionaries: read, created, saved and removed, with change notifications.</summary>
    public static class FElements
    {
        private const string Select = "SELECT " + Store.ElementColumns + " FROM SSCommon.STElements ";
        /// <summary>
        /// Change handlers keyed by element-kind guid, each entry a multicast delegate; all access
        /// goes through a lock on this dictionary.
        /// </summary>
        private static readonly Dictionary<Guid, ResultEventHandler<ElementChangedEventArgs>> _changed =
            new Dictionary<Guid, ResultEventHandler<ElementChangedEventArgs>>();

        /// <summary>Raised before an element is changed; a handler may cancel the change.</summary>
        public static event EventHandler<CancelElementChangingEventArgs> ElementChanging;

        /// <summary>Calls <paramref name="handler"/> after each change of an element of the kind.</summary>
        public static void RegisterForElementChanged(Guid elementKind, ResultEventHandler<ElementChangedEventArgs> handler)
        {
            // A second handler for the same kind is combined with the first, so both run;
            // registering one handler twice makes it run twice.
            lock (_changed)
                _changed[elementKind] = _changed.TryGetValue(elementKind, out var h) ? h + handler : handler;
        }

        public static void UnRegisterForElementChanged(Guid elementKind, ResultEventHandler<ElementChangedEventArgs> handler)
        {
            // Removing the last handler drops the key; an unknown kind is ignored.
            lock (_changed)
                if (_changed.TryGetValue(elementKind, out var h))
                {
                    h -= handler;
                    if (h == null) _changed.Remove(elementKind); else _changed[elementKind] = h;
                }
        }

        /// <summary>
        /// Adds what a row lacks: the kind object and the element's 'E' attributes; a null row
        /// passes through as null.
        /// </summary>
        private static CElement Complete(CElement e)
        {
            if (e == null) return null;
            CResult.Verify(FElementKind.GetElementKind(e.DictionaryId, out IElementKind kind));
            e.ElementKindObj = kind;
            // Replaces the integer-only id from ReadElement with the kind's full identifier, whose
            // guid Changed uses to find handlers.
            if (kind != null) e.DictionaryId = kind.Id;
            e.ExtendedAttributes = Store.ReadAttributeArray('E', e.ElementId);
            return e;
        }

        /// <summary>
        /// Turns an identifier into an ElementKindId value. Null gives 0, a nonzero integer id is
        /// used without a query, and otherwise the kind is looked up by guid; a missing one throws,
        /// and the calling Store.Do turns that into an error result.
        /// </summary>
        private static int KindId(IIdentifier kind)
        {
            if (kind == null) return 0;
            if (kind.IntId != 0) return kind.IntId;
            CResult.Verify(FElementKind.GetElementKindByGuid(kind.GuidId, out IElementKind k));
            if (k == null) throw new KeyNotFoundException("Nie znaleziono rodzaju elementów " + kind + ".");
            return k.Id.IntId;
        }

        /// <summary>The element, or null when none has the identifier.</summary>
        public static IResult GetElement(IIdentifier id, out IElement element)
        {
            IElement found = null;
            // Prefers the guid when it is not empty; a null id queries integer 0. No match gives a
            // null element without a warning, unlike dictionaries.
            var result = Store.Do("FElements.GetElement", () => found = Complete(id != null && id.GuidId != Guid.Empty
                ? DALSql.Query(Select + "WHERE Guid = @p0", Store.ReadElement, id.GuidId).FirstOrDefault()
                : DALSql.Query(Select + "WHERE ElementId = @p0", Store.ReadElement, id?.IntId ?? 0).FirstOrDefault()));
            element = found;
            return result;
        }

        public static IResult GetElementByShortcut(string shortcut, IIdentifier kind, bool onlyActive, out IElement element)
        {
            IElement found = null;
            // With onlyActive false, @p2 is 0, the first test holds and inactive rows match too;
            // with true, only Active = 1 rows match. If shortcuts repeat, the first row found is
            // taken.
            var result = Store.Do("FElements.GetElementByShortcut", () => found = Complete(DALSql.Query(
                Select + "WHERE ElementKindId = @p0 AND Shortcut = @p1 AND (@p2 = 0 OR Active = 1)", Store.ReadElement, KindId(kind), shortcut, onlyActive ? 1 : 0).FirstOrDefault()));
            element = found;
            return result;
        }

        /// <summary>The element of the kind with the account number, or an error when there is none.</summary>
        public static IResult GetElementByKindAndAccount(Guid kind, string accountNo, bool onlyActive, out IElement element)
        {
            IElement found = null;
            var result = Store.Do("FElements.GetElementByKindAndAccount", () =>
            {
                found = Complete(DALSql.Query(Select + "WHERE ElementKindId = @p0 AND AccountNo = @p1 AND (@p2 = 0 OR Active = 1)",
                    Store.ReadElement, KindId(new CIdentifier(kind)), accountNo, onlyActive ? 1 : 0).FirstOrDefault());
                // Unlike the other element lookups, a missing element is an error: the exception
                // becomes part of the result and element stays null.
                if (found == null) throw new KeyNotFoundException("Nie znaleziono elementu o numerze '" + accountNo + "'.");
            });
            element = found;
            return result;
        }

        /// <summary>
        /// Inactive elements are included.
        /// </summary>
        public static IResult GetElements(IIdentifier kind, out DREnumerable<CElement> elements) => GetElements(kind, false, out elements);

        public static IResult GetElements(IIdentifier kind, bool onlyActive, out DREnumerable<CElement> elements)
        {
            var list = new List<CElement>();
            // Rows with equal Position are ordered by ElementId. Complete runs per row, so each
            // element costs one kind query and one attribute query.
            var result = Store.Do("FElements.GetElements", () => list.AddRange(DALSql.Query(
                Select + "WHERE ElementKindId = @p0 AND (@p1 = 0 OR Active = 1) ORDER BY Position, ElementId", Store.ReadElement, KindId(kind), onlyActive ? 1 : 0).Select(Complete)));
            elements = new DREnumerable<CElement>(list);
            return result;
        }

        /// <summary>A new element of the dictionary, carrying the dictionary's element attributes with their defaults.</summary>
        public static IResult NewElement(IIdentifier dictId, out IElement element)
        {
            // A missing dictionary returns its warning result with a null element.
            var result = FDicts.GetDict(dictId, out IDict dict);
            element = null;
            if (result.Error || dict == null) return result;
            var e = new CElement { DictionaryId = dict.Id, ElementKindObj = dict };
            // Each default is copied into a new attribute object, so setting a value on the
            // element leaves the dictionary's defaults unchanged.
            e.ExtendedAttributes = dict.ElementAttributes.Select(a => (IExAttribute)new CExAttribute(a.Name, a.Title, a.Value, a.AccessFlag)).ToArray();
            element = e;
            return result;
        }

        /// <summary>A new element of no dictionary yet; set its <see cref="IElement.ElementKind"/> before saving.</summary>
        public static IResult NewElement(out IElement element)
        {
            // The empty id makes SaveElement treat this element as new.
            element = new CElement();
            return new CResult("FElements.NewElement");
        }

        public static IResult GetElementByGuid(Guid guid, out IElement element) => GetElement(new CIdentifier(guid), out element);

        /// <summary>
        /// Counts every element of the kind, active or not.
        /// </summary>
        public static IResult GetElementsCount(IIdentifier kind, out int count)
        {
            int n = 0;
            var result = Store.Do("FElements.GetElementsCount", () =>
                n = Convert.ToInt32(DALSql.Scalar("SELECT COUNT(*) FROM SSCommon.STElements WHERE ElementKindId = @p0", KindId(kind))));
            count = n;
            return result;
        }

        /// <summary>
        /// The elements of the kind that meet the conditions (on columns of
        /// <see cref="DataSetStruct.ElementsDataTable"/>), at most <paramref name="maxCount"/> when it is positive.
        /// </summary>
        public static IResult GetElements(out DREnumerable<CElement> elements, IIdentifier kind, IOrderedCol[] orderBy, CResultColumn[] columns,
            ICondition[] conditions, int maxCount, bool withAttributes = false, bool withInactive = false)
        {
            // Builds its own command so that DALMaker.JoinConditions can add its parameters to it.
            var list = new List<CElement>();
            var result = Store.Do("FElements.GetElements", () =>
            {
                using (var connection = DALFInitialization.OpenConnection())
                using (var cmd = connection.CreateCommand())
                {
                    // TOP is used only for a positive maxCount: for example, 50 gives "TOP 50 ",
                    // while 0 or a negative value returns all matching rows.
                    string top = maxCount > 0 ? "TOP " + maxCount + " " : string.Empty;
                    // Unlike the other queries, inactive rows are left out unless withInactive is
                    // true; the conditions are wrapped in parentheses so an OR inside them cannot
                    // bypass the kind and active filters.
                    cmd.CommandText = "SELECT " + top + Store.ElementColumns + " FROM SSCommon.STElements WHERE ElementKindId = @kind" +
                                      (withInactive ? string.Empty : " AND Active = 1") + " AND (" + DALMaker.JoinConditions(conditions ?? new ICondition[0], cmd) + ")" +
                                      " ORDER BY Position, ElementId";
                    cmd.Parameters.AddWithValue("@kind", KindId(kind));
                    using (var r = cmd.ExecuteReader())
                        while (r.Read()) list.Add(Store.ReadElement(r));
                }
                // Runs after the reader and connection are closed, with one kind query per element
                // plus an attribute query when withAttributes is true; otherwise each element
                // keeps an empty attribute array.
                foreach (var e in list)
                {
                    CResult.Verify(FElementKind.GetElementKind(e.ElementKind, out IElementKind k));
                    e.ElementKindObj = k;
                    if (withAttributes) e.ExtendedAttributes = Store.ReadAttributeArray('E', e.ElementId);
                }
            });
            elements = new DREnumerable<CElement>(list);
            return result;
        }

        /// <summary>
        /// On cancel, the handler's CancelReason becomes an OperationCanceledException in the
        /// result.
        /// </summary>
        private static IResult Changing(IElement element, DataChangeType type)
        {
            var result = new CResult("FElements.ElementChanging");
            var args = new CancelElementChangingEventArgs(element, type, false);
            ElementChanging?.Invoke(null, args);
            if (args.Cancel) result.Add(new OperationCanceledException(args.CancelReason));
            return result;
        }

        /// <summary>
        /// The delegate is copied under the lock and invoked outside it, so handlers run without
        /// holding the lock.
        /// </summary>
        private static IResult Changed(IElement element, DataChangeType type)
        {
            ResultEventHandler<ElementChangedEventArgs> h = null;
            // An element without a kind object falls back to Guid.Empty, so only handlers
            // registered under that key run.
            Guid kind = element.ElementKindObj?.Id?.GuidId ?? Guid.Empty;
            lock (_changed) _changed.TryGetValue(kind, out h);
            return ResultEvents.Raise(h, null, new ElementChangedEventArgs(element, type), "FElements.ElementChanged");
        }

        public static IResult SaveElement(IElement element)
        {
            var result = new CResult("FElements.SaveElement");
            bool isNew = element.Id == null || element.Id.IntId == 0;
            // Handlers are asked before anything is written; a cancel stops the save.
            if (result.Check(Changing(element, isNew ? DataChangeType.Insert : DataChangeType.Update)).Error) return result;
            if (result.Check(Store.Do("FElements.SaveElement", () =>
            {
                // Resolved inside Store.Do so that a missing kind becomes an error before any
                // write; the update's SET list has no ElementKindId, so an element stays in its
                // stored kind.
                int kind = KindId(element.ElementKind);
                if (isNew)
                {
                    // A caller-supplied guid is kept, as for kinds.
                    Guid guid = element.Id != null && element.Id.GuidId != Guid.Empty ? element.Id.GuidId : Guid.NewGuid();
                    object id = DALSql.Scalar("INSERT INTO SSCommon.STElements (Guid, Title, Active, AccountNo, Description, ElementKindId, Shortcut, Position, st_last_modified) " +
                                              "VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, GETDATE()); SELECT CAST(SCOPE_IDENTITY() AS int)",
                        guid, element.Title, element.Active, element.AccountNo, element.Description, kind, element.Shortcut, element.Position);
                    // The new identity and guid are stored so the attribute write below, and later
                    // updates, use them.
                    element.Id = new CIdentifier(Convert.ToInt32(id), guid);
                }
                else
                    DALSql.Execute("UPDATE SSCommon.STElements SET Title = @p1, Active = @p2, AccountNo = @p3, Description = @p4, Shortcut = @p5, Position = @p6, " +
                                   "ObjVer = ObjVer + 1, st_last_modified = GETDATE() WHERE ElementId = @p0",
                        element.Id.IntId, element.Title, element.Active, element.AccountNo, element.Description, element.Shortcut, element.Position);
                // Attribute rows are replaced after both inserts and updates.
                Store.WriteAttributes('E', element.Id.IntId, element.ExtendedAttributes);
            })).Error) return result;
            // Handlers run only after a successful write, and their result is added to this one.
            result.Add(Changed(element, isNew ? DataChangeType.Insert : DataChangeType.Update));
            return result;
        }

        public static IResult DeleteElement(IElement element)
        {
            var result = new CResult("FElements.DeleteElement");
            if (result.Check(Changing(element, DataChangeType.Delete)).Error) return result;
            // The element's 'E' attribute rows and the element row are deleted in one batch with
            // the same @p0.
            if (result.Check(Store.Do("FElements.DeleteElement", () =>
                DALSql.Execute("DELETE FROM SSCommon.STExAttributes WHERE OwnerType = 'E' AND OwnerId = @p0; DELETE FROM SSCommon.STElements WHERE ElementId = @p0",
                    element.Id.IntId))).Error) return result;
            result.Add(Changed(element, DataChangeType.Delete));
            return result;
        }

        /// <summary>
        /// Loads the element first so handlers receive its full data; an unknown identifier gives a
        /// KeyNotFoundException in the result.
        /// </summary>
        public static IResult RemoveElement(IIdentifier id)
        {
            var result = new CResult("FElements.RemoveElement");
            if (result.Check(GetElement(id, out IElement element)).Error) return result;
            if (element == null) return result.Add(new KeyNotFoundException("Nie znaleziono elementu " + id + "."));
            return result.Add(DeleteElement(element));
        }
    }
}

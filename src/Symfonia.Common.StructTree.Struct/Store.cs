/*
 * Holds the SQL shared by the dictionary and element code: column lists, row readers, attribute
 * reads and writes, and Do, through which every database step runs. Do calls Ensure before each
 * action, creating the SSCommon schema and its three tables and adding the two later
 * STElementKinds columns when they are missing, then catches any exception into a CResult.
 * Attributes of every owner share one table, told apart by a one-letter owner type ('K', 'D' and
 * 'E' in the calling code) and the owner's integer id. FElementKind reads and writes the kind rows
 * and stores EditableInUI only as a dictionary sets it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Symfonia.Common.DAL;
using Symfonia.Common.Defs;

namespace Symfonia.Common.StructTree.Struct
{
    /// <summary>The tables of element kinds, elements and their extended attributes, created when missing.</summary>
    internal static class Store
    {
        /// <summary>
        /// The readers look columns up by name, so every name they read must appear here.
        /// </summary>
        internal const string KindColumns = "ElementKindId, Guid, Name, Owner, Shortcut, ElementType, EditableInUI";
        internal const string ElementColumns = "ElementId, Guid, Title, Active, AccountNo, Description, ElementKindId, Shortcut, Position";

        /// <summary>
        /// Each statement is guarded by an existence check, so repeated runs change nothing. The
        /// ALTERs add ElementType (default 0, SYSTEM) and EditableInUI (default 1) to tables
        /// created without them. The attribute key (OwnerType, OwnerId, Name) allows one value per
        /// name per owner.
        /// </summary>
        internal static void Ensure() => DALSql.Ensure("Symfonia.Common.StructTree",
            "IF SCHEMA_ID('SSCommon') IS NULL EXEC('CREATE SCHEMA SSCommon');" +
            "IF OBJECT_ID('SSCommon.STElementKinds') IS NULL CREATE TABLE SSCommon.STElementKinds (ElementKindId int IDENTITY PRIMARY KEY," +
            " Guid uniqueidentifier NOT NULL, Name nvarchar(400) NULL, Owner nvarchar(100) NULL, Shortcut nvarchar(200) NULL);" +
            "IF COL_LENGTH('SSCommon.STElementKinds', 'ElementType') IS NULL ALTER TABLE SSCommon.STElementKinds ADD ElementType int NOT NULL DEFAULT 0;" +
            "IF COL_LENGTH('SSCommon.STElementKinds', 'EditableInUI') IS NULL ALTER TABLE SSCommon.STElementKinds ADD EditableInUI bit NOT NULL DEFAULT 1;" +
            "IF OBJECT_ID('SSCommon.STElements') IS NULL CREATE TABLE SSCommon.STElements (ElementId int IDENTITY PRIMARY KEY, Guid uniqueidentifier NOT NULL," +
            " Title nvarchar(400) NULL, Active bit NOT NULL DEFAULT 1, AccountNo nvarchar(100) NULL, Description nvarchar(1000) NULL, ElementKindId int NOT NULL," +
            " Shortcut nvarchar(200) NULL, Position int NOT NULL DEFAULT 0, ObjVer int NOT NULL DEFAULT 1, st_last_modified datetime NULL);" +
            "IF OBJECT_ID('SSCommon.STExAttributes') IS NULL CREATE TABLE SSCommon.STExAttributes (OwnerType char(1) NOT NULL, OwnerId int NOT NULL," +
            " Name nvarchar(200) NOT NULL, Description nvarchar(400) NULL, Value nvarchar(max) NULL, Required bit NOT NULL DEFAULT 0, PRIMARY KEY (OwnerType, OwnerId, Name))");

        /// <summary>
        /// Generic so that FDicts gets CDict rows and FElementKind gets CElementKind rows; NULL
        /// text columns become null through the as string casts.
        /// </summary>
        internal static T ReadKind<T>(System.Data.IDataRecord r) where T : CElementKind, new()
        {
            var kind = new T
            {
                Id = new CIdentifier(Convert.ToInt32(r["ElementKindId"]), (Guid)r["Guid"]),
                Name = r["Name"] as string,
                Owner = r["Owner"] as string,
                Shortcut = r["Shortcut"] as string,
                ElementType = (ElementKindType)Convert.ToInt32(r["ElementType"])
            };
            // Only dictionaries carry EditableInUI.
            if (kind is CDict d) d.EditableInUI = Convert.ToBoolean(r["EditableInUI"]);
            return kind;
        }

        /// <summary>
        /// The kind is set with an integer id only; FElements.Complete later swaps in the full
        /// identifier.
        /// </summary>
        internal static CElement ReadElement(System.Data.IDataRecord r) => new CElement
        {
            Id = new CIdentifier(Convert.ToInt32(r["ElementId"]), (Guid)r["Guid"]),
            Title = r["Title"] as string,
            Active = Convert.ToBoolean(r["Active"]),
            AccountNo = r["AccountNo"] as string,
            Description = r["Description"] as string,
            DictionaryId = new CIdentifier(Convert.ToInt32(r["ElementKindId"])),
            Shortcut = r["Shortcut"] as string,
            Position = Convert.ToInt32(r["Position"])
        };

        /// <summary>
        /// Description is read back as Title and Required as AccessFlag; Value always comes back as
        /// a string, whatever type was saved.
        /// </summary>
        internal static List<IExAttribute> ReadAttributes(char ownerType, int ownerId)
            => DALSql.Query("SELECT Name, Description, Value, Required FROM SSCommon.STExAttributes WHERE OwnerType = @p0 AND OwnerId = @p1",
                r => (IExAttribute)new CExAttribute((string)r[0], r[1] as string, r[2] as string, Convert.ToBoolean(r[3])), ownerType.ToString(), ownerId);

        internal static IExAttribute[] ReadAttributeArray(char ownerType, int ownerId) => ReadAttributes(ownerType, ownerId).ToArray();

        internal static void WriteAttributes(char ownerType, int ownerId, IEnumerable<IExAttribute> attributes)
        {
            // All of the owner's attributes are deleted first, so the given list replaces them.
            DALSql.Execute("DELETE FROM SSCommon.STExAttributes WHERE OwnerType = @p0 AND OwnerId = @p1", ownerType.ToString(), ownerId);
            // Values are written with the invariant culture, so 1.5 is saved as "1.5" whatever the
            // current culture is.
            foreach (var a in attributes)
                DALSql.Execute("INSERT INTO SSCommon.STExAttributes (OwnerType, OwnerId, Name, Description, Value, Required) VALUES (@p0, @p1, @p2, @p3, @p4, @p5)",
                    ownerType.ToString(), ownerId, a.Name, a.Title, a.Value == null ? null : Convert.ToString(a.Value, CultureInfo.InvariantCulture), a.AccessFlag);
        }

        internal static IResult Do(string name, Action action)
        {
            var result = new CResult(name);
            // Ensure is inside the try, so a failure to create the tables is also returned in the
            // result.
            try { Ensure(); action(); }
            catch (Exception e) { result.Add(e); }
            return result;
        }
    }

    public class ElementKindNotFoundWarning : SCTWarning
    {
        /// <summary>
        /// {0} is filled with the value that was searched for.
        /// </summary>
        public ElementKindNotFoundWarning(string what) : base("Nie znaleziono rodzaju elementów {0}.", what) { }
    }

    /// <summary>Kinds of elements.</summary>
    public static class FElementKind
    {
        private const string Select = "SELECT " + Store.KindColumns + " FROM SSCommon.STElementKinds ";

        /// <summary>
        /// Unlike FDicts.Get, this reads no attributes and adds no warning; a missing kind simply
        /// comes back null.
        /// </summary>
        private static IResult Get(string name, string where, object arg, out IElementKind kind)
        {
            IElementKind found = null;
            var result = Store.Do("FElementKind." + name, () => found = DALSql.Query(Select + where, Store.ReadKind<CElementKind>, arg).FirstOrDefault());
            kind = found;
            return result;
        }

        /// <summary>The kind, or null when none has the identifier.</summary>
        public static IResult GetElementKind(IIdentifier id, out IElementKind kind)
            => id != null && id.GuidId != Guid.Empty ? GetElementKindByGuid(id.GuidId, out kind) : Get(nameof(GetElementKind), "WHERE ElementKindId = @p0", id?.IntId ?? 0, out kind);

        public static IResult GetElementKindByGuid(Guid guid, out IElementKind kind) => Get(nameof(GetElementKindByGuid), "WHERE Guid = @p0", guid, out kind);

        public static IResult GetElementKindByShortcut(string shortcut, out IElementKind kind) => Get(nameof(GetElementKindByShortcut), "WHERE Shortcut = @p0", shortcut, out kind);

        /// <summary>Inserts a new kind (keeping its guid when it has one) or updates a stored one.</summary>
        public static IResult SaveElementKind(IElementKind kind)
            => Store.Do("FElementKind.SaveElementKind", () =>
            {
                if (kind.Id == null || kind.Id.IntId == 0)
                {
                    // A caller-supplied guid is kept; otherwise a new one is generated.
                    Guid guid = kind.Id != null && kind.Id.GuidId != Guid.Empty ? kind.Id.GuidId : Guid.NewGuid();
                    // Kinds that are not dictionaries are stored with EditableInUI 1; a dictionary
                    // stores its own flag.
                    object id = DALSql.Scalar("INSERT INTO SSCommon.STElementKinds (Guid, Name, Owner, Shortcut, ElementType, EditableInUI) VALUES (@p0, @p1, @p2, @p3, @p4, @p5); SELECT CAST(SCOPE_IDENTITY() AS int)",
                        guid, kind.Name, kind.Owner, kind.Shortcut, (int)kind.ElementType, !(kind is IDict d) || d.EditableInUI);
                    // The identity from SCOPE_IDENTITY is returned through kind.Id, which
                    // FDicts.SaveDict relies on for its attribute writes.
                    kind.Id = new CIdentifier(Convert.ToInt32(id), guid);
                }
                else
                    DALSql.Execute("UPDATE SSCommon.STElementKinds SET Name = @p1, Owner = @p2, Shortcut = @p3, ElementType = @p4, EditableInUI = @p5 WHERE ElementKindId = @p0",
                        kind.Id.IntId, kind.Name, kind.Owner, kind.Shortcut, (int)kind.ElementType, !(kind is IDict d) || d.EditableInUI);
            });
    }
}

namespace Symfonia.Common.StructTree.Struct
{
    public class ElementKindNotFoundException : SCTException
    {
        /// <summary>
        /// Carries the same message as the warning but takes the identifier that was not found.
        /// </summary>
        public ElementKindNotFoundException(IIdentifier id) : base("Nie znaleziono rodzaju elementów {0}.", id) { }
    }
}

/*
 * Stores classification metadata in SQL Server: dimensions, definitions that list dimensions in
 * order, and classifications that apply a definition to one record type, each with its own table
 * of values. Database reads and writes start by calling FClasifications.Ensure, directly or
 * through a lookup, to create the SSCommon schema and metadata tables. They then run parameterised
 * SQL through DALSql inside Store.Do and return its IResult, handing any loaded object out through
 * an out parameter. Saves are upserts keyed by guid that write the database int id back into the
 * object's Id, so later link rows can use it. Saving a definition or a classification adds missing
 * dimension columns to the value tables, and ClasifyRecord then writes one row per classified
 * record.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Symfonia.Common.DAL;
using Symfonia.Common.Defs;

namespace Symfonia.Common.StructTree.Struct
{
    /// <summary>A dimension: a typed value that classifications keep for each classified record.</summary>
    public interface IDimension : IIdentifiable
    {
        /// <summary>
        /// Redeclares Id with a setter so the save methods can write back an identifier carrying
        /// the database int id beside the guid.
        /// </summary>
        new IIdentifier Id { get; set; }
        Guid UniqueId { get; }
        string Symbol { get; }
        string Name { get; }
        Type ClrType { get; }
        object DefaultValue { get; }

        /// <summary>The dictionary whose elements a dimension of elements takes (Guid.Empty otherwise).</summary>
        Guid ElementKindUniqueId { get; }

        /// <summary>The dictionary whose elements a dimension of elements takes (null otherwise).</summary>
        IIdentifier ElementKind { get; }
    }

    /// <summary>A dimension as a classification definition keeps it.</summary>
    public interface IClasificationDimension : IDimension
    {
        Type DimCLRType { get; }
    }

    /// <summary>What a dimension's values are: plain values, or elements of a dictionary.</summary>
    public enum DimensionTypes { Value, Dictionary }

    /// <summary>The type of a dimension.</summary>
    public class CDimensionType
    {
        public CDimensionType(DimensionTypes dimType) { DimType = dimType; }

        public DimensionTypes DimType { get; }
    }

    public class CDimension : IClasificationDimension
    {
        /// <summary>
        /// Shorthand for a plain-value dimension: no dictionary and no default value.
        /// </summary>
        public CDimension(Guid uniqueId, string symbol, string name, Type clrType) : this(uniqueId, symbol, name, clrType, Guid.Empty, null) { }

        public CDimension(Guid uniqueId, string symbol, string name, Type clrType, Guid elementKindUniqueId, object defaultValue)
        {
            Id = new CIdentifier(uniqueId);
            Symbol = symbol;
            Name = name;
            // A null type falls back to string, so ClrType is never null for the FullName and
            // SqlType calls made on it later.
            ClrType = clrType ?? typeof(string);
            ElementKindUniqueId = elementKindUniqueId;
            DefaultValue = defaultValue;
        }

        /// <summary>
        /// Starts as a guid-only identifier; FDimensions.Save and FDimensions.Read replace it with
        /// one that also carries the int id.
        /// </summary>
        public IIdentifier Id { get; set; }
        public Guid UniqueId => Id.GuidId;
        public string Symbol { get; }
        public string Name { get; }
        public Type ClrType { get; }
        public Type DimCLRType => ClrType;
        public object DefaultValue { get; }
        public Guid ElementKindUniqueId { get; }
        /// <summary>
        /// ElementKind and DimType are both derived from ElementKindUniqueId on each access, with a
        /// new object every time; a non-empty guid makes this a dictionary dimension.
        /// </summary>
        public IIdentifier ElementKind => ElementKindUniqueId != Guid.Empty ? new CIdentifier(ElementKindUniqueId) : null;
        public CDimensionType DimType => new CDimensionType(ElementKindUniqueId != Guid.Empty ? DimensionTypes.Dictionary : DimensionTypes.Value);
    }

    /// <summary>A dimension in a classification definition, at its place among the definition's dimensions.</summary>
    public class CClasificationDimension : CDimension
    {
        /// <summary>
        /// The base constructor builds a guid-only id, so the source Id is assigned afterwards to
        /// keep its int id, which SaveClasificationDef checks to decide whether the dimension must
        /// be saved first.
        /// </summary>
        public CClasificationDimension(IDimension dim)
            : base(dim.UniqueId, dim.Symbol, dim.Name, dim.ClrType, dim.ElementKindUniqueId, dim.DefaultValue)
        {
            Id = dim.Id;
        }

        /// <summary>
        /// The position within the definition; SaveClasificationDef stores it as DimOrder and
        /// ReadDef sorts by it.
        /// </summary>
        public int DimOrder { get; set; }
    }

    /// <summary>A definition of classifications: the dimensions they keep.</summary>
    public interface IClasificationDef : IIdentifiable
    {
        new IIdentifier Id { get; set; }
        string Name { get; }
        string Description { get; }
        string Application { get; }
        string Module { get; }
        Guid ParentGuid { get; }
        List<IClasificationDimension> ClasificationDimensions { get; }
        /// <summary>The identifiers of the classification's dimensions.</summary>
        List<IIdentifier> DimensionsIds { get; }
    }

    public class CClasificationDef : IClasificationDef
    {
        public CClasificationDef(IIdentifier id, string name, string description, string application, string module, Guid parentGuid, IEnumerable<IClasificationDimension> dimensions)
        {
            Id = id;
            Name = name;
            Description = description;
            Application = application;
            Module = module;
            ParentGuid = parentGuid;
            // The dimensions are copied into a new list and null gives an empty one, so the
            // definition neither holds null nor shares the caller's list.
            ClasificationDimensions = dimensions?.ToList() ?? new List<IClasificationDimension>();
        }

        public IIdentifier Id { get; set; }
        public string Name { get; }
        public string Description { get; }
        public string Application { get; }
        public string Module { get; }
        public Guid ParentGuid { get; }
        public List<IClasificationDimension> ClasificationDimensions { get; }
        /// <summary>
        /// Rebuilt on each access, so changes to the returned list do not reach the definition.
        /// </summary>
        public List<IIdentifier> DimensionsIds => ClasificationDimensions.Select(d => d.Id).ToList();
    }

    /// <summary>A classification of records of one type (a table of dimension values by record).</summary>
    public interface IClasification : IIdentifiable
    {
        new IIdentifier Id { get; set; }
        IClasificationDef ClasificationDef { get; }
        string Name { get; }
        string Description { get; }

        /// <summary>The type (table) of the records classified.</summary>
        string TypeTable { get; }

        /// <summary>The table of the classification's values.</summary>
        string TableName { get; }

        /// <summary>The column of that table holding the classified record's id.</summary>
        string FKColumnName { get; }
    }

    public class CClasification : IClasification
    {
        public CClasification(IIdentifier id, IClasificationDef def, string name, string description, string dataTypeName, string typeTable, string module)
        {
            Id = id;
            ClasificationDef = def;
            Name = name;
            Description = description;
            DataTypeName = dataTypeName;
            TypeTable = typeTable;
            Module = module;
        }

        public IIdentifier Id { get; set; }
        public IClasificationDef ClasificationDef { get; }
        public string Name { get; }
        public string Description { get; }
        public string DataTypeName { get; }
        public string TypeTable { get; }
        public string Module { get; }
        /// <summary>
        /// Derived from the guid alone, so the name of the value table is known once the
        /// classification has its guid: "CL_" followed by the guid's 32 hex digits without hyphens.
        /// </summary>
        public string TableName => FClasifications.TableOf(Id.GuidId);
        /// <summary>
        /// Every classification uses the same record-id column name.
        /// </summary>
        public string FKColumnName => FClasifications.ClasificationElementIdColumnName;
    }

    /// <summary>Dimensions (SSCommon.STDimensions).</summary>
    public static class FDimensions
    {
        /// <summary>
        /// Maps one STDimensions row. The stored ClrType text, a type's FullName, is resolved with
        /// Type.GetType, and a name it cannot resolve reads back as string. A NULL ElementKindGuid
        /// becomes Guid.Empty, and DefaultValue is always null because the table has no such
        /// column.
        /// </summary>
        internal static IClasificationDimension Read(IDataRecord r)
            => new CDimension((Guid)r["Guid"], (string)r["Symbol"], r["Name"] as string, Type.GetType((string)r["ClrType"]) ?? typeof(string),
                   r["ElementKindGuid"] is Guid g ? g : Guid.Empty, null) { Id = new CIdentifier(Convert.ToInt32(r["Id"]), (Guid)r["Guid"]) };

        /// <summary>
        /// Ends with a space so callers can append a WHERE clause; ReadDef rewrites this exact text
        /// to join the link table, so its column list and FROM clause must keep their wording.
        /// </summary>
        internal const string Select = "SELECT Id, Guid, Symbol, Name, ClrType, ElementKindGuid FROM SSCommon.STDimensions ";

        /// <summary>
        /// Creates a plain-value dimension under a new guid and saves it; id is set even when the
        /// save fails, and then carries only the guid.
        /// </summary>
        public static IResult AddDimension(string symbol, string name, Type clrType, out IIdentifier id)
        {
            var dim = new CDimension(Guid.NewGuid(), symbol, name, clrType);
            var result = Save(dim);
            id = dim.Id;
            return result;
        }

        /// <summary>Inserts the dimension, or updates the one with its guid.</summary>
        public static IResult Save(IDimension dim)
            => Store.Do("FDimensions.Save", () =>
            {
                FClasifications.Ensure();
                // One batch updates the row by guid, inserts it when no row matched, and selects
                // its Id either way. The arguments fill @p0 to @p4 in order, and an empty
                // dictionary guid is stored as NULL.
                object id = DALSql.Scalar("UPDATE SSCommon.STDimensions SET Symbol = @p1, Name = @p2, ClrType = @p3, ElementKindGuid = @p4 WHERE Guid = @p0;" +
                    "IF @@ROWCOUNT = 0 INSERT INTO SSCommon.STDimensions (Guid, Symbol, Name, ClrType, ElementKindGuid) VALUES (@p0, @p1, @p2, @p3, @p4);" +
                    "SELECT Id FROM SSCommon.STDimensions WHERE Guid = @p0",
                    dim.UniqueId, dim.Symbol, dim.Name, dim.ClrType.FullName, dim.ElementKindUniqueId == Guid.Empty ? (object)null : dim.ElementKindUniqueId);
                // Writing the int id back lets SaveClasificationDef link the dimension right after
                // saving it.
                dim.Id = new CIdentifier(Convert.ToInt32(id), dim.UniqueId);
            });

        public static IResult GetDimension(IIdentifier id, out IDimension dim)
        {
            IDimension found = null;
            var result = Store.Do("FDimensions.GetDimension", () =>
            {
                FClasifications.Ensure();
                // Matches by guid or, when the identifier carries no guid, by its int id; Guid is
                // unique in the table, and no match leaves dim null.
                found = DALSql.Query(Select + "WHERE Guid = @p0 OR (@p0 = '00000000-0000-0000-0000-000000000000' AND Id = @p1)", Read, id.GuidId, id.IntId).FirstOrDefault();
            });
            dim = found;
            return result;
        }

        public static IResult GetAllDimensions(out List<IDimension> dimensions)
        {
            var all = new List<IDimension>();
            var result = Store.Do("FDimensions.GetAllDimensions", () =>
            {
                FClasifications.Ensure();
                all.AddRange(DALSql.Query(Select, Read));
            });
            dimensions = all;
            return result;
        }
    }

    /// <summary>
    /// Classifications: definitions (SSCommon.STClasificationsDef with their dimensions), classifications
    /// of record types (SSCommon.STClasifications), and a table of values per classification.
    /// </summary>
    public static class FClasifications
    {
        /// <summary>The column of the classified record's id: its Guid, or its int id where the record has no Guid.</summary>
        public const string ClasificationElementIdColumnName = "ElementId";

        /// <summary>The schema of the classifications' tables of values.</summary>
        public const string Schema = "SSCommon";

        /// <summary>The suffix of the column that keeps the title of a dictionary dimension's element.</summary>
        public const string DictionaryValueColumnSuffix = "_Val";

        public class ChangedClasificationDefEventArgs : EventArgs
        {
            public ChangedClasificationDefEventArgs(IIdentifier id) { Id = id; }
            public IIdentifier Id { get; }
        }

        /// <summary>
        /// Raised with a null sender after SaveClasificationDef succeeds, carrying the definition's
        /// saved identifier.
        /// </summary>
        public static event EventHandler<ChangedClasificationDefEventArgs> ChangedClasificationDef;

        /// <summary>
        /// Creates the SSCommon schema and the four metadata tables only where they are missing,
        /// all under one name passed to DALSql.Ensure. Tables of values are made by
        /// EnsureDataTable, not here.
        /// </summary>
        internal static void Ensure() => DALSql.Ensure("Symfonia.Common.StructTree.Clasifications",
            "IF SCHEMA_ID('SSCommon') IS NULL EXEC('CREATE SCHEMA SSCommon');" +
            "IF OBJECT_ID('SSCommon.STDimensions') IS NULL CREATE TABLE SSCommon.STDimensions (Id int IDENTITY PRIMARY KEY, Guid uniqueidentifier NOT NULL UNIQUE," +
            " Symbol nvarchar(100) NOT NULL, Name nvarchar(400) NULL, ClrType nvarchar(200) NOT NULL, ElementKindGuid uniqueidentifier NULL);" +
            "IF OBJECT_ID('SSCommon.STClasificationsDef') IS NULL CREATE TABLE SSCommon.STClasificationsDef (Id int IDENTITY PRIMARY KEY, Guid uniqueidentifier NOT NULL UNIQUE," +
            " Name nvarchar(400) NULL, Description nvarchar(1000) NULL, Application nvarchar(100) NULL, Module nvarchar(100) NULL, ParentGuid uniqueidentifier NULL);" +
            "IF OBJECT_ID('SSCommon.STClasificationDims') IS NULL CREATE TABLE SSCommon.STClasificationDims (ClasDefId int NOT NULL, DimensionId int NOT NULL, DimOrder int NOT NULL, PRIMARY KEY (ClasDefId, DimensionId));" +
            "IF OBJECT_ID('SSCommon.STClasifications') IS NULL CREATE TABLE SSCommon.STClasifications (Id int IDENTITY PRIMARY KEY, Guid uniqueidentifier NOT NULL UNIQUE," +
            " ClasDefId int NOT NULL, Name nvarchar(400) NULL, Description nvarchar(1000) NULL, DataTypeName nvarchar(200) NULL, TypeTable nvarchar(200) NULL, Module nvarchar(100) NULL)");

        /// <summary>Prepares the tables of classifications.</summary>
        public static IResult Initialize() => Store.Do("FClasifications.Initialize", Ensure);

        /// <summary>The table of a classification's values, in <see cref="Schema"/>.</summary>
        internal static string TableOf(Guid clasification) => "CL_" + clasification.ToString("N");

        /// <summary>The name of the column that keeps a dimension's values ("Kod klienta" gives CDim_Kod#klienta).</summary>
        public static string DimColumnName(string symbol) => "CDim_" + symbol.Replace(" ", "#");

        /// <summary>
        /// Wraps DimColumnName in the result pattern; it does no database work and adds no error to
        /// the result.
        /// </summary>
        public static IResult GetDimColumnName(string symbol, out string columnName)
        {
            columnName = DimColumnName(symbol);
            return new CResult("FClasifications.GetDimColumnName");
        }

        /// <summary>The .NET type of a dimension's values (its element's id for a dimension of elements).</summary>
        public static Type DimColumnDataType(IClasificationDimension dim) => dim.ElementKindUniqueId != Guid.Empty ? typeof(int) : dim.ClrType;

        /// <summary>
        /// Maps a .NET type to a SQL column type for value tables. Nullable types are unwrapped
        /// first, so int? gives int. Enums are stored as int, double and float as decimal(19,4),
        /// and any unlisted type, string included, as nvarchar(400).
        /// </summary>
        private static string SqlType(Type t)
        {
            t = Nullable.GetUnderlyingType(t) ?? t;
            if (t == typeof(bool)) return "bit";
            if (t == typeof(int) || t == typeof(short) || t.IsEnum) return "int";
            if (t == typeof(long)) return "bigint";
            if (t == typeof(decimal) || t == typeof(double) || t == typeof(float)) return "decimal(19,4)";
            if (t == typeof(DateTime)) return "datetime";
            if (t == typeof(Guid)) return "uniqueidentifier";
            return "nvarchar(400)";
        }

        /// <summary>
        /// Builds the definition and runs a second query for its dimensions through the link table,
        /// sorted by DimOrder, so ClasificationDimensions keeps the stored order.
        /// </summary>
        private static IClasificationDef ReadDef(IDataRecord r)
        {
            int id = Convert.ToInt32(r["Id"]);
            // Rewriting FDimensions.Select adds cd.DimOrder in front of its column list and swaps
            // its FROM clause for the join, so FDimensions.Read maps the shared columns while
            // DimOrder is read beside them.
            var dims = DALSql.Query(FDimensions.Select.Replace("SELECT ", "SELECT cd.DimOrder, ").Replace("FROM SSCommon.STDimensions ", "FROM SSCommon.STDimensions d JOIN SSCommon.STClasificationDims cd ON cd.DimensionId = d.Id ") +
                                    "WHERE cd.ClasDefId = @p0 ORDER BY cd.DimOrder",
                                    d => new CClasificationDimension(FDimensions.Read(d)) { DimOrder = Convert.ToInt32(d["DimOrder"]) }, id);
            return new CClasificationDef(new CIdentifier(id, (Guid)r["Guid"]), r["Name"] as string, r["Description"] as string, r["Application"] as string,
                r["Module"] as string, r["ParentGuid"] is Guid g ? g : Guid.Empty, dims);
        }

        private const string SelectDef = "SELECT Id, Guid, Name, Description, Application, Module, ParentGuid FROM SSCommon.STClasificationsDef ";

        public static IResult GetClasificationDef(IIdentifier id, out IClasificationDef def)
        {
            IClasificationDef found = null;
            var result = Store.Do("FClasifications.GetClasificationDef", () =>
            {
                Ensure();
                // The same guid-or-int-id lookup as FDimensions.GetDimension.
                found = DALSql.Query(SelectDef + "WHERE Guid = @p0 OR (@p0 = '00000000-0000-0000-0000-000000000000' AND Id = @p1)", ReadDef, id.GuidId, id.IntId).FirstOrDefault();
            });
            def = found;
            return result;
        }

        public static IResult GetAllClasificationDefs(out List<IClasificationDef> defs)
        {
            var list = new List<IClasificationDef>();
            var result = Store.Do("FClasifications.GetAllClasificationDefs", () => { Ensure(); list.AddRange(DALSql.Query(SelectDef, ReadDef)); });
            defs = list;
            return result;
        }

        /// <summary>Saves the definition with its dimensions and adds the dimensions' columns to its classifications' tables.</summary>
        public static IResult SaveClasificationDef(IClasificationDef def)
        {
            var result = Store.Do("FClasifications.SaveClasificationDef", () =>
            {
                Ensure();
                // A definition without a guid gets a new one here, so it is inserted, and from
                // then on its identity travels in def.Id.
                Guid guid = def.Id.GuidId != Guid.Empty ? def.Id.GuidId : Guid.NewGuid();
                object id = DALSql.Scalar("UPDATE SSCommon.STClasificationsDef SET Name = @p1, Description = @p2, Application = @p3, Module = @p4, ParentGuid = @p5 WHERE Guid = @p0;" +
                    "IF @@ROWCOUNT = 0 INSERT INTO SSCommon.STClasificationsDef (Guid, Name, Description, Application, Module, ParentGuid) VALUES (@p0, @p1, @p2, @p3, @p4, @p5);" +
                    "SELECT Id FROM SSCommon.STClasificationsDef WHERE Guid = @p0",
                    guid, def.Name, def.Description, def.Application, def.Module, def.ParentGuid == Guid.Empty ? (object)null : def.ParentGuid);
                // The int id must be on def.Id before the loop, because each link row is keyed by
                // it.
                def.Id = new CIdentifier(Convert.ToInt32(id), guid);
                for (int i = 0; i < def.ClasificationDimensions.Count; i++)
                {
                    var dim = def.ClasificationDimensions[i];
                    // A dimension with no int id is saved first, its result passed to
                    // CResult.Verify, so it has a row to link to.
                    if (dim.Id == null || dim.Id.IntId == 0) CResult.Verify(FDimensions.Save(dim));
                    // The order stored is DimOrder for a CClasificationDimension and the list
                    // index otherwise, so a plain dimension at index 2 gets order 2.
                    int order = dim is CClasificationDimension cd ? cd.DimOrder : i;
                    // Upserts the link row keyed by definition and dimension; link rows for
                    // dimensions no longer in the list are left as they are.
                    DALSql.Execute("UPDATE SSCommon.STClasificationDims SET DimOrder = @p2 WHERE ClasDefId = @p0 AND DimensionId = @p1;" +
                        "IF @@ROWCOUNT = 0 INSERT INTO SSCommon.STClasificationDims (ClasDefId, DimensionId, DimOrder) VALUES (@p0, @p1, @p2)",
                        def.Id.IntId, dim.Id.IntId, order);
                }
                // Every classification already made from this definition gets its value table
                // brought up to the current dimension list.
                foreach (var c in DALSql.Query("SELECT Guid FROM SSCommon.STClasifications WHERE ClasDefId = @p0", r => (Guid)r[0], def.Id.IntId))
                    EnsureDataTable(c, def);
            });
            // The event fires only on success, after the database work, so handlers see the saved
            // state.
            if (result.Success) ChangedClasificationDef?.Invoke(null, new ChangedClasificationDefEventArgs(def.Id));
            return result;
        }

        private static void EnsureDataTable(Guid clasification, IClasificationDef def)
        {
            // The table name is built from the guid's hex digits, so it is concatenated unquoted,
            // while column names come from free-text symbols and are bracket-quoted.
            string table = Schema + "." + TableOf(clasification);
            // The record-id column is sql_variant because ClasifyRecord stores either a Guid or an
            // int id in it.
            string sql = "IF OBJECT_ID('" + table + "') IS NULL CREATE TABLE " + table + " (" + ClasificationElementIdColumnName + " sql_variant NOT NULL);";
            foreach (var d in def.ClasificationDimensions)
            {
                string col = DimColumnName(d.Symbol).Replace("]", "]]");
                // A column is added only when missing, and an existing column keeps its SQL type
                // even if the dimension's type has changed. "]" is doubled inside brackets and "'"
                // inside the COL_LENGTH literal. For example, a dictionary dimension "Kod" adds
                // CDim_Kod as int and CDim_Kod_Val as nvarchar(400).
                sql += "IF COL_LENGTH('" + table + "', '" + col.Replace("'", "''") + "') IS NULL ALTER TABLE " + table + " ADD [" + col + "] " + SqlType(DimColumnDataType(d)) + " NULL;";
                if (d.ElementKindUniqueId != Guid.Empty)
                    sql += "IF COL_LENGTH('" + table + "', '" + (col + DictionaryValueColumnSuffix).Replace("'", "''") + "') IS NULL ALTER TABLE " + table + " ADD [" + col + DictionaryValueColumnSuffix + "] nvarchar(400) NULL;";
            }
            // All statements for the table run as one batch.
            DALSql.Execute(sql);
        }

        private const string SelectClas = "SELECT Id, Guid, ClasDefId, Name, Description, DataTypeName, TypeTable, Module FROM SSCommon.STClasifications ";

        private static IClasification ReadClas(IDataRecord r)
        {
            // Loads the definition, with its dimensions, by ClasDefId; if no definition is found,
            // ClasificationDef is null.
            IClasificationDef def = DALSql.Query(SelectDef + "WHERE Id = @p0", ReadDef, Convert.ToInt32(r["ClasDefId"])).FirstOrDefault();
            return new CClasification(new CIdentifier(Convert.ToInt32(r["Id"]), (Guid)r["Guid"]), def, r["Name"] as string, r["Description"] as string,
                r["DataTypeName"] as string, r["TypeTable"] as string, r["Module"] as string);
        }

        public static IResult GetClasification(IIdentifier id, out IClasification clasification)
        {
            IClasification found = null;
            var result = Store.Do("FClasifications.GetClasification", () =>
            {
                Ensure();
                found = DALSql.Query(SelectClas + "WHERE Guid = @p0 OR (@p0 = '00000000-0000-0000-0000-000000000000' AND Id = @p1)", ReadClas, id.GuidId, id.IntId).FirstOrDefault();
            });
            clasification = found;
            return result;
        }

        /// <summary>Saves the classification and makes its table of values.</summary>
        public static IResult SaveClasification(IClasification c)
            => Store.Do("FClasifications.SaveClasification", () =>
            {
                Ensure();
                // A classification needs a definition, and one not yet saved (int id 0) is saved
                // first so that ClasDefId gets a real value.
                if (c.ClasificationDef == null) throw new ArgumentException("Klasyfikacja nie ma definicji.");
                if (c.ClasificationDef.Id.IntId == 0) CResult.Verify(SaveClasificationDef(c.ClasificationDef));
                Guid guid = c.Id.GuidId != Guid.Empty ? c.Id.GuidId : Guid.NewGuid();
                // DataTypeName and Module are not part of IClasification, so other implementations
                // store NULL for them.
                var cc = c as CClasification;
                object id = DALSql.Scalar("UPDATE SSCommon.STClasifications SET ClasDefId = @p1, Name = @p2, Description = @p3, DataTypeName = @p4, TypeTable = @p5, Module = @p6 WHERE Guid = @p0;" +
                    "IF @@ROWCOUNT = 0 INSERT INTO SSCommon.STClasifications (Guid, ClasDefId, Name, Description, DataTypeName, TypeTable, Module) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6);" +
                    "SELECT Id FROM SSCommon.STClasifications WHERE Guid = @p0",
                    guid, c.ClasificationDef.Id.IntId, c.Name, c.Description, cc?.DataTypeName, c.TypeTable, cc?.Module);
                c.Id = new CIdentifier(Convert.ToInt32(id), guid);
                // The value table is made or extended after the row is saved, under the same guid.
                EnsureDataTable(guid, c.ClasificationDef);
            });

        /// <summary>Adds a classification of the definition for records of <paramref name="typeTable"/>, under the required guid.</summary>
        public static IResult AddClasification(IIdentifier defId, Guid requiredGuid, string name, string description, string dataTypeName, string typeTable,
            bool autoFill, out IIdentifier id)
        {
            var result = new CResult("FClasifications.AddClasification");
            id = null;
            if (result.Check(GetClasificationDef(defId, out IClasificationDef def)).Error) return result;
            if (def == null) return result.Add(new KeyNotFoundException("Nie znaleziono definicji klasyfikacji " + defId + "."));
            // The required guid becomes the classification's guid, so a caller can insert under a
            // known guid, and an empty guid lets SaveClasification pick a new one; Module is taken
            // from the definition.
            var c = new CClasification(new CIdentifier(requiredGuid), def, name, description, dataTypeName, typeTable, def.Module);
            if (result.Check(SaveClasification(c)).Error) return result;
            id = c.Id;
            return result;
        }

        /// <summary>
        /// The table of the classification's values, empty, for requests (its DbName is the table in
        /// the database): the record id column and one column per dimension.
        /// </summary>
        public static DataTable GetClasificationTable(IIdentifier clasificationId)
        {
            // Unlike the methods that return a result, this one passes the lookup result to
            // CResult.Verify and throws KeyNotFoundException when no classification is found.
            CResult.Verify(GetClasification(clasificationId, out IClasification c));
            if (c == null) throw new KeyNotFoundException("Nie znaleziono klasyfikacji " + clasificationId + ".");
            var t = new DataTable(c.Name ?? "Clasification");
            t.ExtendedProperties["DbName"] = Schema + "." + c.TableName;
            t.Columns.Add(ClasificationElementIdColumnName, typeof(Guid));
            foreach (var d in c.ClasificationDef.ClasificationDimensions)
                t.Columns.Add(DimColumnName(d.Symbol), Nullable.GetUnderlyingType(DimColumnDataType(d)) ?? DimColumnDataType(d));
            return t;
        }

        /// <summary>Stores the record's values of the dimensions (by dimension id) in the classification.</summary>
        public static IResult ClasifyRecord(IIdentifier clasificationId, IIdentifier recordId, Dictionary<IIdentifier, object> values)
        {
            var result = new CResult("FClasifications.ClasifyRecord");
            if (result.Check(GetClasification(clasificationId, out IClasification c)).Error) return result;
            if (c == null) return result.Add(new KeyNotFoundException("Nie znaleziono klasyfikacji " + clasificationId + "."));
            result.Check(Store.Do("FClasifications.ClasifyRecord", () =>
            {
                var dims = c.ClasificationDef.ClasificationDimensions;
                var sets = new List<string>();
                // The record id goes in as @p0, its guid if it has one and its int id otherwise,
                // to suit the sql_variant ElementId column; each value then takes the next
                // parameter number.
                var args = new List<object> { recordId.GuidId != Guid.Empty ? (object)recordId.GuidId : recordId.IntId };
                foreach (var v in values)
                {
                    // A key that is not among the definition's dimensions throws, so nothing is
                    // written for that record.
                    var d = dims.FirstOrDefault(x => x.Id.Equals(v.Key)) ?? throw new KeyNotFoundException("Wymiar " + v.Key + " nie należy do klasyfikacji.");
                    string col = DimColumnName(d.Symbol).Replace("]", "]]");
                    sets.Add("[" + col + "] = @p" + args.Count);
                    args.Add(v.Value);
                    if (d.ElementKindUniqueId != Guid.Empty)
                    {
                        // A dictionary dimension keeps its element's id, and the element's title beside it.
                        IElement element = null;
                        // Only an int value is looked up as an element; any other value, null
                        // included, stores a NULL title.
                        if (v.Value is int elementId) CResult.Verify(FElements.GetElement(new CIdentifier(elementId, Guid.Empty), out element));
                        sets.Add("[" + col + DictionaryValueColumnSuffix + "] = @p" + args.Count);
                        args.Add(element?.Title);
                    }
                }
                string table = Schema + "." + c.TableName;
                string where = ClasificationElementIdColumnName + " = @p0";
                // Insert columns are cut from each SET item up to " =", so the insert names
                // exactly the columns the update sets. For example, dictionary dimension A with 5
                // and plain B with "x" give args [id, 5, title, "x"] and sets "[CDim_A] = @p1",
                // "[CDim_A_Val] = @p2", "[CDim_B] = @p3", hence insert columns "ElementId,
                // [CDim_A], [CDim_A_Val], [CDim_B]" with @p0 to @p3.
                string insertCols = string.Join(", ", new[] { ClasificationElementIdColumnName }.Concat(sets.Select(s => s.Substring(0, s.IndexOf(" =")))));
                string insertVals = string.Join(", ", Enumerable.Range(0, args.Count).Select(i => "@p" + i));
                // The update changes an existing row, and the insert runs only when no row has
                // this id. With no values the update is replaced by a statement that returns no
                // rows, so the batch stays valid and inserts just the id.
                DALSql.Execute((sets.Count > 0 ? "UPDATE " + table + " SET " + string.Join(", ", sets) + " WHERE " + where + ";" : "SELECT 0 WHERE 1=0;") +
                               "IF NOT EXISTS (SELECT 1 FROM " + table + " WHERE " + where + ") INSERT INTO " + table + " (" + insertCols + ") VALUES (" + insertVals + ")",
                               args.ToArray());
            }));
            // Errors from the lookup and from the write are both collected in this one result.
            return result;
        }
    }
}

/*
 * Reads and writes custom field definitions and values kept against trade records through a
 * classification mechanism. GetFields loads field definitions for one classification and turns
 * each into a typed AdditionalField through CreateFieldFromDefinition, which also applies a
 * permission check. The value readers build raw SQL from the classification's dimensions. Each
 * dimension becomes a column named by GetColumnName and aliased by its symbol. The reader then
 * turns the rows into dictionaries keyed by ElementId and by symbol. SaveDoucmentFieldsValues maps
 * symbol keys to dimension identifiers and hands them to the classification engine. Each method
 * that queries the database creates its own context and disposes it before returning.
 */
using PrilaDex.Handel.Interfaces.Consts;
using PrilaDex.Handel.Interfaces.DTO.AdditionalFields;
using PrilaDex.Handel.Interfaces.Repositories;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Forte.Dictionaries.Interfaces.Repositories;
using PrilaDex.Users.Interfaces.Services;
using Symfonia.Common.Defs;
using Symfonia.Common.StructTree.Struct;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

namespace PrilaDex.Handel.Dal.Repositories
{
    /// <summary>
    /// Holds no state besides the three injected collaborators, so repeated calls on one instance
    /// do not affect each other.
    /// </summary>
    public class AdditionalFieldsRepository : IAdditionalFieldsRepository
    {
        private readonly ITradeDbContextFactory tradeDbContextFactory;
        /// <summary>
        /// Handed as the same instance to every DictionaryField built in CreateFieldFromDefinition.
        /// </summary>
        private readonly ICmnDictionaryRepository cmnDictionaryRepository;
        /// <summary>
        /// Consulted once for every field created, to set that field's availability and tooltip.
        /// </summary>
        private readonly IPermissionsManager permissionsManager;

        public AdditionalFieldsRepository(ITradeDbContextFactory tradeDbContextFactory,
            ICmnDictionaryRepository cmnDictionaryRepository, IPermissionsManager permissionsManager)
        {
            this.tradeDbContextFactory = tradeDbContextFactory;
            this.cmnDictionaryRepository = cmnDictionaryRepository;
            this.permissionsManager = permissionsManager;
        }

        /// <summary>
        /// Returns one field per definition of the classification that has a DictionaryId or whose
        /// DimensionType maps to a known field kind; other definitions are dropped. With onlyActive
        /// false, inactive definitions are included as well.
        /// </summary>
        public List<AdditionalField> GetFields(Guid ClasificationGuid, bool onlyActive = true)
        {
            var additionalFields = new List<AdditionalField>();
            using (var context = tradeDbContextFactory.Create())
            {
                // The query stays deferred, so the optional IsActive filter is composed onto it
                // before the foreach runs it.
                var fields = context.Set<BusinessLayer.DTO.AdditionalFieldDefinition>().Where(fd => fd.ClasificationGuid == ClasificationGuid);
                if (onlyActive)
                    fields = fields.Where(fd => fd.IsActive == true);
      
                // Enumeration runs against the open context, so it must finish before the using
                // block disposes the context.
                foreach (var fieldDefinition in fields)
                {
                    var af = CreateFieldFromDefinition(fieldDefinition);
                    if (af != null)
                        additionalFields.Add(af);
                }
            }
            // An empty list, never null, when no definition qualifies.
            return additionalFields;
        }

        /// <summary>
        /// Creates field from definition
        /// </summary>
        private AdditionalField CreateFieldFromDefinition(BusinessLayer.DTO.AdditionalFieldDefinition fieldDefinition)
        {
            // Type.GetType needs a runtime-resolvable name such as "System.Int32". An unresolvable
            // name yields null, which matches no branch below, so the definition is skipped unless
            // it has a DictionaryId.
            Type dt = Type.GetType(fieldDefinition.DimensionType);
            AdditionalField af = null;

            // Dictionary field is prior to any other
            if (fieldDefinition.DictionaryId != null)
            {
                // The field receives the shared dictionary repository together with the
                // definition's dictionary id.
                af = new Interfaces.DTO.AdditionalFields.DictionaryField()
                { DictionaryId = (fieldDefinition.DictionaryId.Value), DictionaryRepository = cmnDictionaryRepository };
            }
            else
            {
                // Comparison is by exact type, so types such as byte, float or Nullable<int> fall
                // through every branch and produce no field.
                if (dt == typeof(string))
                {
                    af = new TextField();
                }
                else if (dt == typeof(Int16))
                {
                    af = new ShortField();
                }
                else if (dt == typeof(Int32))
                {
                    af = new IntField();
                }
                else if (dt == typeof(Int64))
                {
                    af = new LongField();
                }
                else if (dt == typeof(decimal))
                {
                    af = new AmountField();
                }
                else if (dt == typeof(DateTime))
                {
                    af = new DateField();
                }
                else if (dt == typeof(bool))
                {
                    af = new BoolField();
                }
                else if (dt == typeof(double))
                {
                    af = new DoubleField();
                }
            }

            // Null is the signal GetFields uses to leave this definition out of its result.
            if (af == null)
                return null;

            // setting additional field details
            af.Label = fieldDefinition.DimensionName;
            af.ClasificationDefId = fieldDefinition.ClasificationDefId;
            af.ClasificationDefGuid = fieldDefinition.ClasificationDefGuid;
            af.DimensionId = fieldDefinition.DimensionId;
            af.DimesionGuid = fieldDefinition.DimensionGuid;
            af.DimensionSymbol = fieldDefinition.DimensionSymbol;
            af.IsFavorite = fieldDefinition.IsFavorite;
            af.IsRequired = fieldDefinition.IsRequired;
            af.IsVisible = fieldDefinition.IsVisible;
            af.Order = fieldDefinition.Order;

            // security check
            var res = permissionsManager.VerifyAccess(new List<Users.Interfaces.DTO.OperationId>() { new Users.Interfaces.DTO.OperationId("HMF2375") });
            // VerifyAccess is called with one fixed operation id regardless of the definition. A
            // false result marks the field unavailable and attaches a fixed user-facing message
            // about the missing right.
            if (res == false)
            {
                af.IsAdditionalFieldsAvailable = false;
                af.Tooltip = "Użytkownik nie ma prawa zmieniać wartości własnych pól dokumentu.";
            }
            else
            {
                af.IsAdditionalFieldsAvailable = true;
                // An available field carries no tooltip.
                af.Tooltip = (string) null;
            }

            return af;
        }


        /// <summary>
        /// Physical column name: the prefix CDim_ plus the symbol, with spaces replaced by '#'. For
        /// example, symbol "Batch no" gives CDim_Batch#no. Every SQL builder below relies on this
        /// mapping.
        /// </summary>
        private string GetColumnName(IClasificationDimension dim)
        {
            return string.Format("CDim_{0}", dim.Symbol.Replace(" ", "#"));
        }
        /// <summary>
        /// XML-element-friendly name: the prefix CF_ plus only the letters, digits, '_', '.' and
        /// '-' of the symbol. For example, "Batch no (A)" becomes CF_BatchnoA, so symbols that
        /// differ only in removed characters get the same name.
        /// </summary>
        private string GetNormalizedSymbol(IClasificationDimension dim)
        {
            return string.Format("CF_{0}", new String(Array.FindAll<Char>(dim.Symbol.ToCharArray(), (c => (char.IsLetterOrDigit(c) || c == '_' || c == '.' || c == '-')))));
        }

        /// <summary>
        /// Translates symbol-keyed values into dimension-identifier keys and passes them to
        /// ClasifyRecord for the record documentId paired with Guid.Empty. Keys that match no
        /// dimension symbol are skipped, and two items with the same matching key make
        /// Dictionary.Add throw. When values is null, ClasifyRecord is still called, with an empty
        /// dictionary.
        /// </summary>
        public void SaveDoucmentFieldsValues(Guid clasificationGuid, int documentId, IEnumerable<KeyValuePair<String, Object>> values)
        {
            Dictionary<IIdentifier, Object> dictValues = new Dictionary<IIdentifier, object>();

            if (values != null)
            {
                // clasif is dereferenced right after, so the Guid must name an existing
                // classification.
                FClasifications.GetClasification(new CIdentifier(clasificationGuid), out IClasification clasif);
                var clasifDef = clasif.ClasificationDef;

                foreach (var item in values)
                {
                    // The symbol match is exact and case-sensitive, and the first dimension with
                    // that symbol is used.
                    var clasifKey = clasifDef.ClasificationDimensions.Where(dim => dim.Symbol == item.Key).FirstOrDefault();
                    if (clasifKey != null)
                        dictValues.Add(clasifKey.Id, item.Value);
                }
            }
            FClasifications.ClasifyRecord(new CIdentifier(clasificationGuid), new CIdentifier(documentId, Guid.Empty), dictValues);
        }

        /// <summary>
        /// Returns one entry per dimension symbol for a single record. Each entry starts as the
        /// dimension's DefaultValue and is overwritten by a non-null column value from the first
        /// row read. If no row exists, only the defaults are returned.
        /// </summary>
        public Dictionary<String, Object> GetDocumentFieldsValues(Guid clasificationGuid, int documentId)
        {
            Dictionary<String, Object> dict = new Dictionary<String, Object>();
            FClasifications.GetClasification(new CIdentifier(clasificationGuid), out IClasification clasif);
            var clasifDef = clasif.ClasificationDef;
            var SQL = new StringBuilder();
            // Column 0 is ElementId, which is why the reader loop below starts at index 1.
            SQL.AppendLine("Select DKC.ElementId");

            //Dodanie do wyniku kolumnow z oryginalnymi kodami slownikowymi z argumentem wartoscia
            foreach (var dim in clasifDef.ClasificationDimensions)
            {
                var columnName = GetColumnName(dim);

                // A dictionary-type dimension selects two columns. For example, symbol Colour
                // gives ",DKC.CDim_Colour_Val as [Colour_Val],DKC.CDim_Colour as [Colour]". The
                // _Val entry appears in the result only when its column is non-null, because
                // defaults are seeded only under the plain symbol.
                if (dim is CDimension && (dim as CDimension).DimType.DimType == DimensionTypes.Dictionary)
                {
                    SQL.AppendLine(string.Format(",DKC.{0}_Val as [{1}_Val],DKC.{2} as [{3}]", columnName, dim.Symbol, columnName, dim.Symbol));
                }
                else
                {
                    SQL.AppendLine(string.Format(",DKC.{0} as [{1}]", columnName, dim.Symbol));
                }
                // Seeding here keeps every symbol present in the result even without a database
                // row. A repeated symbol would make Add throw.
                dict.Add(dim.Symbol, dim.DefaultValue);
            }

            // The table name comes from the classification; the document id is bound through the
            // @DocumentId parameter added below.
            SQL.AppendLine(string.Format("FROM SSCommon.{0} as DKC", clasif.TableName));
            SQL.AppendLine(string.Format("WHERE DKC.ElementId = @DocumentId", documentId));

            using (var context = tradeDbContextFactory.Create())
            {
                using (var command = context.Database.Connection.CreateCommand())
                {
                    command.CommandText = SQL.ToString();
                    // The context's connection may already be open, so it is opened only when it
                    // is not.
                    if (command.Connection.State != ConnectionState.Open)
                        command.Connection.Open();
                    var parameter = command.CreateParameter();
                    parameter.ParameterName = "DocumentId";
                    parameter.Value = documentId;
                    command.Parameters.Add(parameter);
                    using (var result = command.ExecuteReader())
                    {
                        var resultDict = new Dictionary<Int32, Dictionary<String, Object>>();
                        // Only the first row is read; any further rows are ignored.
                        if (result.Read())
                        {
                            for (int i = 1; i < result.FieldCount; i++)
                            {
                                var attribute = result[i];
                                // A null column leaves the default seeded above in place.
                                if (attribute != DBNull.Value)
                                    dict[result.GetName(i)] = attribute;
                            }
                        }
                        return dict;
                    }
                }
            }
        }

        /// <summary>
        /// Loads values for all position records of one document. Classification rows are joined to
        /// the type table on its FK column and filtered where the parent id column equals
        /// documentId. The schema defaults to HM and the parent column to SUPER. Each ElementId
        /// maps to a dictionary of its non-null columns only; no defaults are seeded.
        /// </summary>
        public Dictionary<Int32, Dictionary<String, Object>> GetPositionsFieldsValues(Guid clasificationGuid, int documentId, String customSchema = null, String customParentIdColumn = null)
        {
            Dictionary<IIdentifier, Object> dictValues = new Dictionary<IIdentifier, object>();
            FClasifications.GetClasification(new CIdentifier(clasificationGuid), out IClasification clasif);
            var clasifDef = clasif.ClasificationDef;
            var SQL = new StringBuilder();
            SQL.AppendLine("Select DKPC.ElementId");
            foreach (var dim in clasifDef.ClasificationDimensions)
            {
                SQL.AppendLine(string.Format(",DKPC.{0} as [{1}]", GetColumnName(dim), dim.Symbol));
            }

            SQL.AppendLine(string.Format("FROM SSCommon.{0} as DKPC", clasif.TableName));
            String schema = customSchema ?? "HM";
            String parentIdColumn = customParentIdColumn ?? "SUPER";
            // With the defaults this yields "INNER JOIN HM.<TypeTable> as DKP ON
            // (DKP.<FKColumnName> = DKPC.ElementId)".
            SQL.AppendLine(string.Format("INNER JOIN {0}.{1} as DKP ON (DKP.{2} = DKPC.ElementId)", schema, clasif.TypeTable, clasif.FKColumnName));
            SQL.AppendLine(string.Format("WHERE DKP.{0} = @DocumentId", parentIdColumn));

            using (var context = tradeDbContextFactory.Create())
            {
                using (var command = context.Database.Connection.CreateCommand())
                {
                    command.CommandText = SQL.ToString();
                    if (command.Connection.State != ConnectionState.Open)
                        command.Connection.Open();
                    var parameter = command.CreateParameter();
                    parameter.ParameterName = "DocumentId";
                    parameter.Value = documentId;
                    command.Parameters.Add(parameter);
                    using (var result = command.ExecuteReader())
                    {
                        var dict = new Dictionary<Int32, Dictionary<String, Object>>();
                        // Every row becomes one entry. Null columns are left out rather than
                        // stored as DBNull, and a repeated ElementId makes Add throw.
                        while (result.Read())
                        {
                            var dict2 = new Dictionary<String, Object>();
                            for(int i=1; i<result.FieldCount;i++)
                            {
                                var attribute = result[i];
                                if (attribute != DBNull.Value)
                                    dict2.Add(result.GetName(i), attribute);
                            }
                            dict.Add(result.GetInt32(0), dict2);
                        }
                        return dict;
                    }
                }
            }
        }

        /// <summary>
        /// Finds delivery field values reachable from a reservation position. The delivery rows
        /// (ct) are joined through PW to RZ, with the p.typ condition fixed in the join. They are
        /// then filtered by the position's base-type code and id. Only three enum values map to a
        /// code; any other value leaves the code at 0.
        /// </summary>
        public Dictionary<Int32, Dictionary<String, Object>> GetWarehouseDeliveriesFieldsValuesFromPositionReservation(int positionId, DocumentBaseTypeEnum documentBaseTypeEnum)
        {
            int documentBaseType = 0;
            Guid clasificationGuid = PrilaDex.Handel.Interfaces.Consts.Clasifications.WarehouseDeliveryAdditonalFieldsClasificationGuid;
            // The join text refers to ct, the alias GetAdditionalFieldsValuesBasedOnQuery gives
            // the type table, so it works only with that builder.
            string sqlJoin = @"INNER JOIN HM.PW p ON p.iddw = ct.id" + Environment.NewLine;
            sqlJoin += @"JOIN [HM].[RZ] r ON r.id = p.idmg AND p.typ = 26";

            //Dodatkowy warunek z identyfikatorem dokumentu
            if (documentBaseTypeEnum == DocumentBaseTypeEnum.ZwolnienieWz)
                documentBaseType = 18;
            else if (documentBaseTypeEnum == DocumentBaseTypeEnum.ZwolnienieRw)
                documentBaseType = 37;
            else if (documentBaseTypeEnum == DocumentBaseTypeEnum.ZamowienieTowarow)
                documentBaseType = 30;

            // Both integers are formatted into the SQL text. For example, ZwolnienieRw with
            // position 512 gives "WHERE r.bazapozrz = 37 AND r.idpozrz = 512".
            var sqlWhere = String.Format("WHERE r.bazapozrz = {0} AND r.idpozrz = {1}", documentBaseType, positionId);

            return GetAdditionalFieldsValuesBasedOnQuery(clasificationGuid, sqlJoin, sqlWhere);
        }

        /// <summary>
        /// Returns null, not an empty dictionary, for a null or empty id list. Otherwise the ids
        /// become a comma list, e.g. {3, 7, 9} gives "WHERE id in (3, 7, 9)", and go to the XML
        /// builder with no extra join.
        /// </summary>
        public Dictionary<Int32, String> GetWarehouseDeliveriesFieldsValuesAsXML(IEnumerable<Int32> deliveriesId, String businessObjName)
        {
            if (deliveriesId == null || deliveriesId.Count() == 0)
                return null;
            Guid clasificationGuid = PrilaDex.Handel.Interfaces.Consts.Clasifications.WarehouseDeliveryAdditonalFieldsClasificationGuid;
            // Aggregate without a seed throws on an empty sequence, which the check above
            // excludes.
            var idsStr = deliveriesId.Select(i => i.ToString()).Aggregate((s1, s2) => { return s1 + ", " + s2; });
            string sqlJoin = String.Empty;
            var sqlWhere = $"WHERE id in ({idsStr})";
            return GetAdditionalFieldsValuesBasedOnQueryAsXML(clasificationGuid, sqlJoin, sqlWhere, businessObjName);
        }

        /// <summary>
        /// Uses the same join path as the integer overload plus a join to Carts, with r.bazapozrz
        /// fixed in the join condition. It filters by the cart's posguid, with the Guid written as
        /// a quoted literal in its default hyphenated form.
        /// </summary>
        public Dictionary<Int32, Dictionary<String, Object>> GetWarehouseDeliveriesFieldsValuesFromPositionReservation(Guid positionGuid)
        {
            Guid clasificationGuid = PrilaDex.Handel.Interfaces.Consts.Clasifications.WarehouseDeliveryAdditonalFieldsClasificationGuid;
            string sqlJoin = @"INNER JOIN HM.PW p ON p.iddw = ct.id" + Environment.NewLine;
            sqlJoin += @"JOIN [HM].[RZ] r ON r.id = p.idmg AND p.typ = 26" + Environment.NewLine;
            sqlJoin += @"JOIN [HM].[Carts] c ON r.idpozrz = c.id AND r.bazapozrz = 999";

            //Dodatkowy warunek z identyfikatorem dokumentu
            var sqlWhere = String.Format($"WHERE c.posguid = '{positionGuid}'");

            return GetAdditionalFieldsValuesBasedOnQuery(clasificationGuid, sqlJoin, sqlWhere);
        }

        /// <summary>
        /// Joins the deliveries (ct) to HM.PW and keeps those whose idmg equals positionId.
        /// </summary>
        public Dictionary<Int32, Dictionary<String, Object>> GetWarehouseDeliveriesFieldsValues(Int32 positionId)
        {
            Guid clasificationGuid = PrilaDex.Handel.Interfaces.Consts.Clasifications.WarehouseDeliveryAdditonalFieldsClasificationGuid;
            string sqlJoin = @"INNER JOIN HM.PW ON pw.iddw = ct.id";

            //Dodatkowy warunek z identyfikatorem dokumentu
            var sqlWhere = $"WHERE pw.idmg = {positionId}";

            return GetAdditionalFieldsValuesBasedOnQuery(clasificationGuid, sqlJoin, sqlWhere);
        }

        /// <summary>
        /// The empty join string leaves only type-table columns under alias ct available to the
        /// filter.
        /// </summary>
        public Dictionary<Int32, Dictionary<String, Object>> GetProductWarehouseDeliveriesFromInventoryFieldsValues(Int32 productId, Int32 inventoryId)
        {
            Guid clasificationGuid = PrilaDex.Handel.Interfaces.Consts.Clasifications.WarehouseDeliveryAdditonalFieldsClasificationGuid;
            string sqlJoin = @"";

            //Dodatkowy warunek z identyfikatorem magazynu i produktu oraz zerujacy sie stan dostepny
            var sqlWhere = $"WHERE ct.idtw = {productId} AND ct.magazyn = {inventoryId} AND ct.iloscdosp <> 0";

            return GetAdditionalFieldsValuesBasedOnQuery(clasificationGuid, sqlJoin, sqlWhere);
        }

        /// <summary>
        /// Shared builder for the delivery queries. It selects ElementId and every dimension
        /// column, aliased by symbol, from the classification table (dim), and inner-joins the type
        /// table as ct on its FK column. It then appends sqlJoin and sqlWhere as given, each on its
        /// own line, so they may refer to dim, ct or aliases they introduce. The result has the
        /// same shape as GetPositionsFieldsValues.
        /// </summary>
        public Dictionary<Int32, Dictionary<String, Object>> GetAdditionalFieldsValuesBasedOnQuery(Guid clasificationGuid, String sqlJoin, String sqlWhere)
        {
            Dictionary<IIdentifier, Object> dictValues = new Dictionary<IIdentifier, object>();
            FClasifications.GetClasification(new CIdentifier(clasificationGuid), out IClasification clasif);
            var clasifDef = clasif.ClasificationDef;
            var SQL = new StringBuilder();
            SQL.AppendLine("Select dim.ElementId");
            foreach (var dim in clasifDef.ClasificationDimensions)
            {
                SQL.AppendLine(",dim." + GetColumnName(dim) + " as [" + dim.Symbol + "]");
            }

            SQL.AppendLine("FROM SSCommon." + clasif.TableName + " as dim");
            SQL.AppendLine("INNER JOIN HM." + clasif.TypeTable + " as ct ON (ct." + clasif.FKColumnName + " = dim.ElementId)");

            //Dodatkowe polaczenie
            SQL.AppendLine(sqlJoin);

            //Dodatkowy warunek z identyfikatorem dokumentu
            SQL.AppendLine(sqlWhere);

            using (var context = tradeDbContextFactory.Create())
            {
                using (var command = context.Database.Connection.CreateCommand())
                {
                    command.CommandText = SQL.ToString();
                    if (command.Connection.State != ConnectionState.Open)
                        command.Connection.Open();

                    // No parameters are bound here, so sqlWhere has to carry every filter value as
                    // literal text.
                    using (var result = command.ExecuteReader())
                    {
                        var dict = new Dictionary<Int32, Dictionary<String, Object>>();
                        while (result.Read())
                        {
                            var dict2 = new Dictionary<String, Object>();
                            for (int i = 1; i < result.FieldCount; i++)
                            {
                                var attribute = result[i];
                                if (attribute != DBNull.Value)
                                    dict2.Add(result.GetName(i), attribute);
                            }
                            // ElementId is read from column 0. An element matched through several
                            // joined rows repeats its id, and Add then throws.
                            dict.Add(result.GetInt32(0), dict2);
                        }
                        return dict;
                    }
                }
            }
        }
        
        /// <summary>
        /// Returns, per ElementId, an XML fragment built by a correlated FOR XML PATH subquery. The
        /// fragment has one element per dimension, named by GetNormalizedSymbol and wrapped in an
        /// element named businessObjName. XSINIL keeps null columns as elements marked xsi:nil.
        /// With no dimensions, only ElementId is selected and every value is an empty string.
        /// </summary>
        public Dictionary<Int32, String> GetAdditionalFieldsValuesBasedOnQueryAsXML(Guid clasificationGuid, String sqlJoin, String sqlWhere, String businessObjName)
        {
            FClasifications.GetClasification(new CIdentifier(clasificationGuid), out IClasification clasif);
            var clasifDef = clasif.ClasificationDef;
            var SQL = new StringBuilder();
            SQL.AppendLine("SELECT dim.ElementId AS ElementId");
            if (clasifDef.ClasificationDimensions.Count > 0)
            {
                SQL.AppendLine(",(SELECT");
                for (int i = 0; i < clasifDef.ClasificationDimensions.Count; i++)
                {
                    var dim = clasifDef.ClasificationDimensions[i];
                    // DimCLRType may be null. Its full type name is what gets compared, e.g.
                    // "System.Boolean".
                    var dataset = dim.DimCLRType?.ToString();
                    var dimCol = GetColumnName(dim);
                    var colName = GetNormalizedSymbol(dim);
                    if (dataset == typeof(Boolean).FullName)
                    {
                        // Booleans render as the text 'true' or 'false', with NULL treated like 0
                        // and so giving 'false'.
                        SQL.AppendLine(" CASE WHEN ISNULL(" + dimCol + ", 0) = 0 THEN 'false' ELSE 'true' END AS " + colName);
                    }
                    else
                    {
                        SQL.AppendLine($" {dimCol} AS {colName}");
                    }
                    // Commas go only between columns, never after the last one.
                    if (i != clasifDef.ClasificationDimensions.Count - 1)
                    {
                        SQL.Append(",");
                    }
                }
                SQL.AppendLine($" FROM SSCommon.{clasif.TableName}");
                // Correlates the subquery to the outer ct row, so each row's XML holds only its
                // own element's values.
                SQL.AppendLine($"WHERE ElementId = ct.{ clasif.FKColumnName}");
                // Single quotes in the name are doubled to keep the SQL literal intact. A null
                // name gives PATH(''), which emits no wrapper element.
                SQL.AppendLine($"FOR XML PATH('{businessObjName?.Replace("'", "''")}') , ELEMENTS XSINIL, TYPE) AS AdditionalFieldsXml");
            }

            SQL.AppendLine("FROM SSCommon." + clasif.TableName + " as dim");
            SQL.AppendLine($"INNER JOIN HM.{clasif.TypeTable} as ct ON (ct.{clasif.FKColumnName} = dim.ElementId)");
            //Dodatkowe polaczenie
            SQL.AppendLine(sqlJoin);
            //Dodatkowy warunek z identyfikatorem dokumentu
            SQL.AppendLine(sqlWhere);

            using (var context = tradeDbContextFactory.Create())
            {
                using (var command = context.Database.Connection.CreateCommand())
                {
                    command.CommandText = SQL.ToString();
                    if (command.Connection.State != ConnectionState.Open)
                        command.Connection.Open();

                    using (var result = command.ExecuteReader())
                    {
                        var dict = new Dictionary<Int32, String>();
                        while (result.Read())
                        {
                            int elementId = 0;
                            string additionalFieldsXml = string.Empty;

                            // Columns are found by name rather than position, so ElementId stays 0
                            // and the XML stays empty only when a column is absent.
                            for (int i = 0; i < result.FieldCount; i++)
                            {
                                if (result.GetName(i) == "ElementId")
                                {
                                    elementId = result.GetInt32(i);
                                }
                                else if (result.GetName(i) == "AdditionalFieldsXml")
                                {
                                    additionalFieldsXml = result.GetString(i);
                                }
                            }

                            // A repeated ElementId makes Add throw.
                            dict.Add(elementId, additionalFieldsXml);
                        }
                        return dict;
                    }
                }
            }
        }
    }
}

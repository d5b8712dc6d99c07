using System.Collections.Generic;
using System.Linq;
using PrilaDex.App.Interfaces.DynamicDataAccess;

namespace PrilaDex.Common.SQL.DAL.DynamicDataAccess
{
    /// <summary>
    /// Reads a table (or view) known only at run time, by its name, schema and fields: set up from a
    /// grid's description or by a repository of one view; each GetDynamicDb gives a context over the
    /// table of DataClassName.
    /// </summary>
    public class DynamicDataRepository : IDynamicDataRepository
    {
        private readonly IDynamicQueryGenerator queryGenerator;
        private IList<IDynamicPropertyData> fields = new List<IDynamicPropertyData>();

        public DynamicDataRepository(IDynamicQueryGenerator queryGenerator)
        {
            this.queryGenerator = queryGenerator;
        }

        public string DataClassName { get; set; }

        public string DataSchemaName { get; set; }

        /// <summary>Takes the grid's table ("schema.table" or a table of the default schema) and its columns.</summary>
        public void Initialize(GridDescriptionDTO gridDescription)
        {
            string[] name = (gridDescription.TableName ?? string.Empty).Split('.');
            Initialize(name.Last(), name.Length > 1 ? name[0] : DataSchemaName,
                (gridDescription.ColumnDescriptions ?? new IColumnDynamicPropertyData[0])
                    .Select(c => (IDynamicPropertyData)new DynamicPropertyData { FieldName = c.FieldName, FieldType = c.FieldType })
                    .ToArray());
        }

        protected void Initialize(string dataClassName, string dataSchemaName, IDynamicPropertyData[] dynamicPropertiesData)
        {
            DataClassName = dataClassName;
            DataSchemaName = dataSchemaName;
            fields = dynamicPropertiesData.ToList();
        }

        public IDynamicDbBase GetDynamicDb()
        {
            string[] name = (DataClassName ?? string.Empty).Split('.');
            return new DynamicDb(queryGenerator, name.Length > 1 ? name[0] : DataSchemaName, name.Last(), fields);
        }

        protected IQueryable GetDataQueryable()
        {
            return GetDynamicDb().GetIQuerable();
        }

        private class DynamicDb : IDynamicDbBase
        {
            private readonly IDynamicQueryGenerator queryGenerator;
            private readonly string schemaName;
            private readonly string tableName;
            private readonly IList<IDynamicPropertyData> fields;

            public DynamicDb(IDynamicQueryGenerator queryGenerator, string schemaName, string tableName, IList<IDynamicPropertyData> fields)
            {
                this.queryGenerator = queryGenerator;
                this.schemaName = schemaName;
                this.tableName = tableName;
                this.fields = fields;
            }

            public string IdsFilterQuery { get; set; }

            public IQueryable GetIQuerable()
            {
                return queryGenerator.GenerateQuery(schemaName, tableName, fields, IdsFilterQuery);
            }
        }
    }
}

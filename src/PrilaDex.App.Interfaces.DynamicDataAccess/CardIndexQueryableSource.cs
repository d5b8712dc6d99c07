using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using PrilaDex.Common.Interfaces.CardIndex;
using PrilaDex.Common.SQL.DAL;

namespace PrilaDex.App.Interfaces.DynamicDataAccess
{
    /// <summary>
    /// The rows of one card index (list view) for the grid: the grid's description (table and columns)
    /// is read by the grid's name, the dynamic data repository is set up for it, and the query is
    /// read from the database context that the repository gives. <typeparamref name="T"/> is the DTO
    /// of one row, whose public properties make the default columns.
    /// </summary>
    public class CardIndexQueryableSource<T> : ICardIndexQueryableSource<T>, IDisposable
    {
        protected readonly IDynamicDataRepository dynamicDataRepository;
        protected readonly IColumnDescriptionNavigator columnDescriptionNavigator;
        protected readonly ICardIndexFeaturesSwitch cardIndexFeaturesSwitch;
        protected GridDescriptionDTO gridDescription;

        private IDynamicDbBase context;
        private bool disposed;

        public CardIndexQueryableSource(IDynamicDataRepository dynamicDataRepository,
            IColumnDescriptionNavigator columnDescriptionNavigator, ICardIndexFeaturesSwitch cardIndexFeaturesSwitch,
            string gridName)
            : this(dynamicDataRepository, columnDescriptionNavigator, cardIndexFeaturesSwitch, gridName, Guid.Empty)
        {
        }

        public CardIndexQueryableSource(IDynamicDataRepository dynamicDataRepository,
            IColumnDescriptionNavigator columnDescriptionNavigator, ICardIndexFeaturesSwitch cardIndexFeaturesSwitch,
            string gridName, Guid cardIndexId)
            : this(dynamicDataRepository, columnDescriptionNavigator, cardIndexFeaturesSwitch, gridName, cardIndexId, null)
        {
        }

        public CardIndexQueryableSource(IDynamicDataRepository dynamicDataRepository,
            IColumnDescriptionNavigator columnDescriptionNavigator, ICardIndexFeaturesSwitch cardIndexFeaturesSwitch,
            string gridName, Guid cardIndexId, Guid? additionalFieldsClassificationGuid)
        {
            this.dynamicDataRepository = dynamicDataRepository;
            this.columnDescriptionNavigator = columnDescriptionNavigator;
            this.cardIndexFeaturesSwitch = cardIndexFeaturesSwitch;
            GridName = gridName;
            CardIndexId = cardIndexId;
            AdditionalFieldsClassificationGuid = additionalFieldsClassificationGuid;

            gridDescription = columnDescriptionNavigator.GetDescription(gridName) ?? new GridDescriptionDTO { TableName = gridName };
            PrepareColumnsDescriptions();
            dynamicDataRepository.Initialize(gridDescription);
        }

        /// <summary>Raised when <see cref="Query"/> gives other rows than before.</summary>
        public event EventHandler QueryChanged;

        public string GridName { get; }

        public Guid CardIndexId { get; }

        /// <summary>The classification whose additional fields the card index shows, if any.</summary>
        public Guid? AdditionalFieldsClassificationGuid { get; }

        /// <summary>The grid's filter; null when no filter is set.</summary>
        public string FilterString { get; set; }

        public string DescriptionName => GridName;

        public IColumnDynamicPropertyData[] ColumnDescriptions => gridDescription.ColumnDescriptions;

        public IColumnDynamicPropertyData[] DimensionsColumnDescriptions =>
            (ColumnDescriptions ?? new IColumnDynamicPropertyData[0]).Where(c => c.FieldName != null && c.FieldName.Contains(".")).ToArray();

        /// <summary>The rows of the grid's table, from the context made for it on first use.</summary>
        public virtual IQueryable Query
        {
            get
            {
                if (context == null)
                {
                    dynamicDataRepository.DataClassName = gridDescription.TableName;
                    context = dynamicDataRepository.GetDynamicDb();
                }

                return context.GetIQuerable();
            }
        }

        /// <summary>
        /// Adds a column for each public property of the row DTO that the grid's description does not
        /// hold yet.
        /// </summary>
        protected virtual void PrepareColumnsDescriptions()
        {
            var known = gridDescription.ColumnDescriptions ?? new IColumnDynamicPropertyData[0];
            var added = typeof(T).GetProperties()
                .Where(p => p.CanRead && known.All(c => c.FieldName != p.Name))
                .Select(p => (IColumnDynamicPropertyData)new ColumnDescription { FieldName = p.Name, FieldType = p.PropertyType, HeaderText = p.Name });
            gridDescription.ColumnDescriptions = known.Concat(added).ToArray();
        }

        /// <summary>Called when the grid's filter changed.</summary>
        public virtual void OnFilterStringChanged()
        {
        }

        /// <summary>
        /// Reads the columns of the grid's table straight from the database (no view model rows),
        /// filtered by the SQL condition and sorted by the columns given.
        /// </summary>
        public DataTable GetDataTable(string[] columns, string where, string[] columnsToSort, bool[] columnsSortedDescending)
        {
            string table = string.Join(".", gridDescription.TableName.Split('.').Select(Quote));
            string select = columns != null && columns.Length > 0 ? string.Join(", ", columns.Select(Quote)) : "*";
            string sql = $"SELECT {select} FROM {table}";
            if (!string.IsNullOrWhiteSpace(where))
            {
                sql += " WHERE " + where;
            }

            if (columnsToSort != null && columnsToSort.Length > 0)
            {
                sql += " ORDER BY " + string.Join(", ", columnsToSort.Select((c, i) =>
                    Quote(c) + (columnsSortedDescending != null && i < columnsSortedDescending.Length && columnsSortedDescending[i] ? " DESC" : string.Empty)));
            }

            var result = new DataTable(GridName);
            using (var adapter = new SqlDataAdapter(sql, ConnectionStringSupplier.ConnectionString))
            {
                adapter.Fill(result);
            }

            return result;
        }

        private static string Quote(string name)
        {
            return "[" + name.Trim('[', ']').Replace("]", "]]") + "]";
        }

        protected void FireQueryChanged()
        {
            QueryChanged?.Invoke(this, EventArgs.Empty);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
            {
                return;
            }

            disposed = true;
            context = null;
        }
    }
}

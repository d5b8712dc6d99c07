/*
 * Maps the rows of one FK table onto a DTO through the column/property pairs a subclass passes in;
 * the first keyCount pairs form the key. Every statement is built from that one list. SELECT and
 * INSERT name all the columns, and the entity's values are bound as @p0, @p1 and so on in list
 * order. The key condition reuses positions 0 to keyCount-1, so the key columns must come first in
 * the list. Read fetches the whole table and filters and orders the rows in memory.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using PrilaDex.FK.Api.Interfaces.DTO;
using PrilaDex.FK.Api.Interfaces.Repositories;
using Symfonia.Common.DAL;

namespace PrilaDex.FK.Api.DAL.Repositories
{
    /// <summary>
    /// Rows of one FK table as T: each column is read into the property of T it is paired with, the key columns
    /// first. A filter and an order are applied to the table's rows as read.
    /// </summary>
    public abstract class GenericRepository<T> : IGenericRepository<T> where T : class, new()
    {
        private readonly string table;
        private readonly int keyCount;
        private readonly (string Column, PropertyInfo Property)[] columns;

        protected GenericRepository(string table, int keyCount, params (string Column, string Property)[] columns)
        {
            this.table = table;
            this.keyCount = keyCount;
            // GetProperty returns null for a name T lacks, so a misspelt property only shows up at
            // the first read or write.
            this.columns = columns.Select(c => (c.Column, typeof(T).GetProperty(c.Property))).ToArray();
        }

        private string Select => "SELECT " + string.Join(", ", columns.Select(c => c.Column)) + " FROM " + table;

        private string KeyCondition(int first) => string.Join(" AND ", columns.Take(keyCount).Select((c, i) => c.Column + " = @p" + (first + i)));

        public List<T> Read(Expression<Func<T, bool>> filter = null, Func<IQueryable<T>, IOrderedQueryable<T>> orderBy = null)
        {
            // No WHERE clause is sent to the server: every row of the table is read, and the
            // expression runs in memory through LINQ's EnumerableQuery.
            var rows = FkSql.Query(Select, Read).AsQueryable().Where(filter ?? (row => true));
            return (orderBy != null ? orderBy(rows) : rows).ToList();
        }

        /// <summary>
        /// keyValues must follow the key columns' order. The result is null when no row matches.
        /// </summary>
        public T ReadByPK(params object[] keyValues) => FkSql.Query(Select + " WHERE " + KeyCondition(0), Read, keyValues).FirstOrDefault();

        /// <summary>
        /// Each entity gets its own INSERT that includes the key columns, and no transaction spans
        /// the list. If one insert fails, the rows inserted before it stay in the table.
        /// </summary>
        public void Create(IList<T> entities)
        {
            foreach (var entity in entities)
                FkSql.Execute("INSERT INTO " + table + " (" + string.Join(", ", columns.Select(c => c.Column)) + ") VALUES (" +
                    string.Join(", ", columns.Select((c, i) => "@p" + i)) + ")", Values(entity));
        }

        public void Update(IList<T> entities)
        {
            // The SET numbering starts at keyCount so it lines up with Values. For uklady this
            // gives "SET typ = @p2, nazwa = @p3 WHERE rokId = @p0 AND id = @p1"; an entity with no
            // matching row changes nothing.
            foreach (var entity in entities)
                FkSql.Execute("UPDATE " + table + " SET " + string.Join(", ", columns.Skip(keyCount).Select((c, i) => c.Column + " = @p" + (keyCount + i))) +
                    " WHERE " + KeyCondition(0), Values(entity));
        }

        private object[] Values(T entity) =>
            columns.Select(c => c.Property.GetValue(entity)).Select(v => v is Enum ? Convert.ToInt32(v) : v).ToArray();

        private T Read(IDataRecord r)
        {
            var row = new T();
            foreach (var (column, property) in columns)
                property.SetValue(row, r.Get(column, property.PropertyType));
            return row;
        }
    }

    /// <summary>The JPK_KR markers of the accounts (FK.znacznikiKont), by year and account.</summary>
    public class AccountMarkersRepository : GenericRepository<AccountMarkersDTO>
    {
        public AccountMarkersRepository() : base("FK.znacznikiKont", 2, ("rokId", "YearId"), ("kontoId", "AccountId"), ("kr1", "JpkMarkerKR1"), ("kr2", "JpkMarkerKR2"),
            ("pd", "JpkMarkerPD"), ("waznaNotatka", "IsImportantNote"), ("notatka", "Note"), ("dziedziczony", "Inherited"))
        {
        }
    }

    /// <summary>The balance and P&amp;L arrangements (FK.uklady), by year and id.</summary>
    public class AccountingArrangementsRepository : GenericRepository<AccountingArrangementDTO>
    {
        public AccountingArrangementsRepository() : base("FK.uklady", 2, ("rokId", "YearId"), ("id", "Id"), ("typ", "Type"), ("nazwa", "Name"))
        {
        }
    }
}

// Stand-in for DevExpress.Xpo.DB: the connection provider (it only carries the connection string that
// names the in-memory store and the SQL server for raw SQL), sorting, and the results of raw SQL queries.
using System;
using System.Collections.Generic;
using DevExpress.Data.Filtering;

namespace DevExpress.Xpo.DB
{
    /// <summary>
    /// Column types map to CLR types by name; raw SQL results are plain arrays of rows of values.
    /// </summary>
    public enum AutoCreateOption { DatabaseAndSchema, SchemaOnly, None, SchemaAlreadyExists }
    public enum SortingDirection { Ascending, Descending }

    public enum DBColumnType { Unknown, Boolean, Byte, SByte, Char, Decimal, Double, Single, Int32, UInt32, Int16, UInt16, Int64, UInt64, String, DateTime, Guid, TimeSpan, DateOnly, TimeOnly, ByteArray }

    public static class DBColumn
    {
        /// <summary>
        /// DateOnly and TimeOnly become DateTime and TimeSpan here; other names give their System
        /// type, as Int32 gives System.Int32.
        /// </summary>
        public static Type GetType(DBColumnType type) =>
            type == DBColumnType.ByteArray ? typeof(byte[]) : type == DBColumnType.Unknown ? typeof(object)
            : type == DBColumnType.DateOnly ? typeof(DateTime) : type == DBColumnType.TimeOnly ? typeof(TimeSpan) : Type.GetType("System." + type);
        public static DBColumnType GetColumnType(Type type) =>
            type == typeof(byte[]) ? DBColumnType.ByteArray : Enum.TryParse(type.Name, out DBColumnType t) ? t : DBColumnType.Unknown;
    }

    public interface IDataStore
    {
        AutoCreateOption AutoCreateOption { get; }
    }

    public class DataStoreConnection : IDataStore
    {
        public DataStoreConnection(string connectionString, AutoCreateOption autoCreateOption)
        { ConnectionString = connectionString ?? ""; AutoCreateOption = autoCreateOption; }
        public string ConnectionString { get; }
        public AutoCreateOption AutoCreateOption { get; }
    }

    /// <summary>A provider on an SQL Server connection: its connection string names the in-memory store.</summary>
    public class MSSqlConnectionProvider : DataStoreConnection
    {
        /// <summary>
        /// Unlike the library provider, which runs SQL on this connection, this one only keeps it
        /// and its connection string.
        /// </summary>
        public MSSqlConnectionProvider(System.Data.IDbConnection connection, AutoCreateOption autoCreateOption)
            : base(connection?.ConnectionString, autoCreateOption) { Connection = connection; }
        public System.Data.IDbConnection Connection { get; }
        public string ObjectsOwner { get; set; }
    }

    public class SelectStatementResultRow
    {
        public SelectStatementResultRow(object[] values) { Values = values; }
        public object[] Values;
    }

    public class SelectStatementResult
    {
        public SelectStatementResult(params SelectStatementResultRow[] rows) { Rows = rows; }
        public SelectStatementResultRow[] Rows;
    }

    public class SelectedData
    {
        public SelectedData(params SelectStatementResult[] resultSet) { ResultSet = resultSet; }
        public SelectStatementResult[] ResultSet;
    }

    public class QueryParameterCollection : List<OperandValue>
    {
        public QueryParameterCollection() { }
        public QueryParameterCollection(params OperandValue[] parameters) : base(parameters) { }
    }
}

namespace DevExpress.Xpo.DB.Exceptions
{
    public class SqlExecutionErrorException : Exception
    {
        public SqlExecutionErrorException(string sql, string parameters, Exception innerException)
            : base(innerException?.Message ?? "Executing " + sql + " failed", innerException) { Sql = sql; Parameters = parameters; }
        public string Sql { get; }
        public string Parameters { get; }
    }
    public class ConstraintViolationException : SqlExecutionErrorException
    {
        public ConstraintViolationException(string sql, string parameters, Exception innerException) : base(sql, parameters, innerException) { }
    }
}

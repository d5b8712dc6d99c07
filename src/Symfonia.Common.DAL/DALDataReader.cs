/*
 * Wraps the data reader of a read command so that a caller can walk the rows of a request while
 * the reader holds the connection and command behind them. Open takes a new working-user
 * connection from DALFInitialization, builds the command with DALMaker.BuildRead and runs it in
 * the private constructor. Errors come back in the IResult rather than as exceptions, and the out
 * reader then stays null. Every DbDataReader member forwards to the inner Reader. Close ends the
 * reader and the connection, and Dispose also releases the command.
 */
using System;
using System.Collections;
using System.Data.Common;
using System.Data.SqlClient;
using Symfonia.Common.Defs;

namespace Symfonia.Common.DAL
{
    /// <summary>A reader over the rows of a request; it owns its connection and closes it when closed or disposed.</summary>
    public sealed class DALDataReader : DbDataReader
    {
        /// <summary>
        /// The connection is opened by Open and belongs to this reader alone: Close closes it and
        /// Dispose disposes it.
        /// </summary>
        private readonly SqlConnection _connection;
        private readonly SqlCommand _command;

        /// <summary>
        /// Private, so an instance can only come from Open, which passes in an opened connection.
        /// ExecuteReader runs here, so a SQL error in the built command is raised inside Open's try
        /// and caught there.
        /// </summary>
        private DALDataReader(SqlConnection connection, SqlCommand command)
        {
            _connection = connection;
            _command = command;
            Reader = command.ExecuteReader();
        }

        public DbDataReader Reader { get; }

        /// <summary>
        /// The caller checks the returned result before using reader, because reader stays null
        /// whenever the result holds an error.
        /// </summary>
        public static IResult Open(CDALRequest request, out DALDataReader reader)
        {
            var result = new CResult("DALDataReader.Open");
            reader = null;
            SqlConnection connection = null;
            try
            {
                connection = DALFInitialization.OpenConnection();
                reader = new DALDataReader(connection, DALMaker.BuildRead(request, connection));
            }
            catch (Exception e)
            {
                // Disposes the connection that would otherwise stay open when the command fails.
                // It is null when OpenConnection itself threw.
                connection?.Dispose();
                result.Add(e);
            }
            return result;
        }

        /// <summary>
        /// Closes the inner reader before its connection. The command is left for Dispose.
        /// </summary>
        public override void Close()
        {
            Reader.Close();
            _connection.Close();
        }

        /// <summary>
        /// On the disposing path it releases the reader, the command and the connection in that
        /// order. On the finalizer path only the base class runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Reader.Dispose();
                _command.Dispose();
                _connection.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Row and field members pass straight through, so ordinals and names are those of the
        /// SELECT text built by DALMaker.BuildRead.
        /// </summary>
        public override bool Read() => Reader.Read();
        public override bool NextResult() => Reader.NextResult();
        public override int Depth => Reader.Depth;
        public override int FieldCount => Reader.FieldCount;
        public override bool HasRows => Reader.HasRows;
        public override bool IsClosed => Reader.IsClosed;
        public override int RecordsAffected => Reader.RecordsAffected;
        public override object this[int ordinal] => Reader[ordinal];
        public override object this[string name] => Reader[name];
        public override bool GetBoolean(int ordinal) => Reader.GetBoolean(ordinal);
        public override byte GetByte(int ordinal) => Reader.GetByte(ordinal);
        public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length) => Reader.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length);
        public override char GetChar(int ordinal) => Reader.GetChar(ordinal);
        public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length) => Reader.GetChars(ordinal, dataOffset, buffer, bufferOffset, length);
        public override string GetDataTypeName(int ordinal) => Reader.GetDataTypeName(ordinal);
        public override DateTime GetDateTime(int ordinal) => Reader.GetDateTime(ordinal);
        public override decimal GetDecimal(int ordinal) => Reader.GetDecimal(ordinal);
        public override double GetDouble(int ordinal) => Reader.GetDouble(ordinal);
        public override IEnumerator GetEnumerator() => Reader.GetEnumerator();
        public override Type GetFieldType(int ordinal) => Reader.GetFieldType(ordinal);
        public override float GetFloat(int ordinal) => Reader.GetFloat(ordinal);
        public override Guid GetGuid(int ordinal) => Reader.GetGuid(ordinal);
        public override short GetInt16(int ordinal) => Reader.GetInt16(ordinal);
        public override int GetInt32(int ordinal) => Reader.GetInt32(ordinal);
        public override long GetInt64(int ordinal) => Reader.GetInt64(ordinal);
        public override string GetName(int ordinal) => Reader.GetName(ordinal);
        public override int GetOrdinal(string name) => Reader.GetOrdinal(name);
        public override string GetString(int ordinal) => Reader.GetString(ordinal);
        public override object GetValue(int ordinal) => Reader.GetValue(ordinal);
        public override int GetValues(object[] values) => Reader.GetValues(values);
        public override bool IsDBNull(int ordinal) => Reader.IsDBNull(ordinal);
    }
}

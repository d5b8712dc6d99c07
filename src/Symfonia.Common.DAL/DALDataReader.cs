using System;
using System.Data.Common;
using System.Data.SqlClient;
using Symfonia.Common.Defs;

namespace Symfonia.Common.DAL
{
    /// <summary>A reader over the rows of a request; it owns its connection and closes it when disposed.</summary>
    public sealed class DALDataReader : IDisposable
    {
        private readonly SqlConnection _connection;
        private readonly SqlCommand _command;

        private DALDataReader(SqlConnection connection, SqlCommand command)
        {
            _connection = connection;
            _command = command;
            Reader = command.ExecuteReader();
        }

        public DbDataReader Reader { get; }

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
                connection?.Dispose();
                result.Add(e);
            }
            return result;
        }

        public void Dispose()
        {
            Reader.Dispose();
            _command.Dispose();
            _connection.Dispose();
        }
    }
}

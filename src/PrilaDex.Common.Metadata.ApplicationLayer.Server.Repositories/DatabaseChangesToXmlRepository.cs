using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Xml.Linq;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Repositories;
using PrilaDex.Common.Metadata.API.Services.Repositories;
using PrilaDex.Common.Metadata.API.Tools;
using PrilaDex.Handel.Dal;

namespace PrilaDex.Common.Metadata.ApplicationLayer.Server.Repositories
{
    /// <summary>
    /// Runs the procedure on the company's trade database with the parameters tagged for it (in their
    /// positions; null as NULL) and gives the first row it returns as the form data of the data name: one
    /// element a column, named like it, holding the value in the forms' XML format (empty for NULL).
    /// </summary>
    public class DatabaseChangesToXmlRepository : IDatabaseChangesToXmlRepository
    {
        private readonly ITradeDbContextFactory tradeDbContextFactory;

        public DatabaseChangesToXmlRepository(ITradeDbContextFactory tradeDbContextFactory)
        {
            this.tradeDbContextFactory = tradeDbContextFactory;
        }

        public XDocument GetXml(string dataName, string sqlProcName, RepositoryParam[] parameters)
        {
            var root = new XElement(dataName);
            using (var tradeDbContext = tradeDbContextFactory.Create())
            using (var command = tradeDbContext.Database.Connection.CreateCommand())
            {
                command.CommandText = sqlProcName;
                command.CommandType = CommandType.StoredProcedure;
                foreach (var parameter in (parameters ?? new RepositoryParam[0]).Where(p => p.Tag == RepositoryParametersExtensions.SqlProcParamTag).OrderBy(p => p.Position))
                    command.Parameters.Add(new SqlParameter(parameter.Name, parameter.Value ?? DBNull.Value));
                command.Connection.Open();
                using (var reader = command.ExecuteReader())
                {
                    if (reader.Read())
                        for (var i = 0; i < reader.FieldCount; i++)
                            root.Add(new XElement(reader.GetName(i), reader.IsDBNull(i) ? null : XmlConverter.Format(reader.GetValue(i))));
                }
            }
            return new XDocument(root);
        }
    }
}

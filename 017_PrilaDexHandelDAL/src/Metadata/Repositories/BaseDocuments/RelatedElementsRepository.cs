/*
 * Stores and reads links between a document and related elements of other kinds, using stored
 * procedures that take id1/baza1, id2/baza2, typ and baza3. Adding and removing write each link
 * twice: first with the document as id1, then with each element as id1. This lets a link be found
 * from either side. Before adding, ids whose row cannot be found are dropped. The existence check
 * answers true when the element type is not a defined table or when the probe throws SqlException.
 * Each public call uses its own context. Reading goes through a separate stored procedure.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using PrilaDex.Handel.Interfaces.Extensions;
using PrilaDex.Handel.Interfaces.Metadata.Repositories;

namespace PrilaDex.Handel.Dal.Metadata.Repositories.BaseDocuments
{
    public class RelatedElementsRepository : IRelatedElementsRepository
    {
        private readonly IMetadataTradeDbContextFactory _tradeDbContextFactory;

        /// <summary>
        /// Sent as typ on every create and delete, so these links are kept apart from other
        /// relation types in the same procedures.
        /// </summary>
        private const int RELATION_TYPE_RELATED_ELEMENTS = 155;

        public RelatedElementsRepository(IMetadataTradeDbContextFactory tradeDbContextFactory)
        {
            _tradeDbContextFactory = tradeDbContextFactory;
        }

        /// <summary>
        /// Returns true for types that are not defined in the Tables enum, so ids of those types
        /// are never filtered out. The table name is placed into the SQL text, while the id goes in
        /// as a parameter.
        /// </summary>
        private bool RelatedElementExist(int relatedElementId, RelatedElementType relatedElementType, IMetadataTradeDbContext dbContext)
        {
            if (!System.Enum.IsDefined(typeof(PrilaDex.Handel.Interfaces.Enums.Tables), (int)relatedElementType))
            {
                return true;
            }

            try
            {
                var parameters = new object[] { new SqlParameter("id", relatedElementId) };
                var tableName = GetRelatedElementTableName(relatedElementType);

                return dbContext.Database.SqlQuery<int>($"SELECT TOP 1 1 FROM [HM].[{tableName}] WHERE id = @id", parameters)
                    .Any();
            }
            catch (SqlException)
            {
                return true;
            }
        }

        /// <summary>
        /// Contractor and Offer map to fixed names. Every other type uses its GetSqlTableName
        /// extension.
        /// </summary>
        private string GetRelatedElementTableName(RelatedElementType relatedElementType)
        {
            switch (relatedElementType)
            {
                case RelatedElementType.Contractor: return "ContractorsViewWithoutGUK";
                case RelatedElementType.Offer: return "OfferDocuments";
                default: return relatedElementType.GetSqlTableName();
            }
        }

        public void AddRelatedElements(int id, RelatedElementType type1, IEnumerable<int> ids, RelatedElementType type2)
        {
            using (var context = _tradeDbContextFactory.Create())
            {
                // ToList runs every existence check once, before the command opens the connection.
                // Both loops then walk the same list without querying again.
                var filteredIds = ids.Where(x => RelatedElementExist(x, type2, context)).ToList();

                var command = context.Database.Connection.CreateCommand();
                command.CommandText = "[HM].[hm_ZZ_UtworzInnyZwiazek]";
                command.CommandType = CommandType.StoredProcedure;

                command.Parameters.Add(new SqlParameter("id1", id));
                command.Parameters.Add(new SqlParameter("baza1", (int)type1));
                command.Parameters.Add(new SqlParameter("baza2", (int)type2));
                command.Parameters.Add(new SqlParameter("typ", RELATION_TYPE_RELATED_ELEMENTS));
                command.Parameters.Add(new SqlParameter("baza3", SqlDbType.Int) { Value = 0 });

                command.Connection.Open();

                // One command is reused: id2 is added, executed and removed, so each call carries
                // exactly one id2. Example: id 10 with ids {3, 4} runs (10,3) and (10,4) here,
                // then (3,10) and (4,10) in the second loop.
                foreach (var item in filteredIds)
                {
                    var parameter = new SqlParameter("id2", item);
                    command.Parameters.Add(parameter);
                    command.ExecuteNonQuery();
                    command.Parameters.Remove(parameter);
                }

                // Clearing and re-adding with baza1 and baza2 swapped writes the reverse direction
                // of each link.
                command.Parameters.Clear();

                command.Parameters.Add(new SqlParameter("id2", id));
                command.Parameters.Add(new SqlParameter("baza2", (int)type1));
                command.Parameters.Add(new SqlParameter("baza1", (int)type2));
                command.Parameters.Add(new SqlParameter("typ", RELATION_TYPE_RELATED_ELEMENTS));
                command.Parameters.Add(new SqlParameter("baza3", SqlDbType.Int) { Value = 0 });

                foreach (var item in filteredIds)
                {
                    var parameter = new SqlParameter("id1", item);
                    command.Parameters.Add(parameter);
                    command.ExecuteNonQuery();
                    command.Parameters.Remove(parameter);
                }

                command.Connection.Close();
            }
        }

        public IEnumerable<RelatedElementDTO> GetRelatedElements(int id, RelatedElementType type)
        {
            using (var context = _tradeDbContextFactory.Create())
            {
                var sqlParameters = new object[]
                {
                    new SqlParameter("@docId", id),
                    new SqlParameter("@docBase", (int) type)
                };

                return context.Database.SqlQuery<RelatedElementDTO>("[HM].[GetRelatedElementsForDocument] @docId, @docBase", sqlParameters).ToList();
            }
        }

        /// <summary>
        /// Deletes links in both directions without any existence check. The base for each element
        /// comes from its own Type, not from one shared type. relatedElements is enumerated twice,
        /// so it must yield the same items both times.
        /// </summary>
        public void RemoveRelatedElements(int id, RelatedElementType type, IEnumerable<RelatedElementDTO> relatedElements)
        {
            using (var context = _tradeDbContextFactory.Create())
            {
                var command = context.Database.Connection.CreateCommand();
                command.CommandText = "[HM].[hm_ZZ_UsunInnyZwiazek]";
                command.CommandType = CommandType.StoredProcedure;

                command.Parameters.Add(new SqlParameter("id1", id));
                command.Parameters.Add(new SqlParameter("typ", RELATION_TYPE_RELATED_ELEMENTS));
                command.Parameters.Add(new SqlParameter("baza1", (int)type));
                command.Parameters.Add(new SqlParameter("baza3", SqlDbType.Int) {Value = 0});

                command.Connection.Open();

                foreach (var item in relatedElements)
                {
                    var idParameter = new SqlParameter("id2", item.DocumentId);
                    var baza2Parameter = new SqlParameter("baza2", item.Type);

                    command.Parameters.Add(idParameter);
                    command.Parameters.Add(baza2Parameter);

                    command.ExecuteNonQuery();

                    command.Parameters.Remove(idParameter);
                    command.Parameters.Remove(baza2Parameter);
                }

                command.Parameters.Clear();

                command.Parameters.Add(new SqlParameter("id2", id));
                command.Parameters.Add(new SqlParameter("baza2", (int)type));
                command.Parameters.Add(new SqlParameter("typ", RELATION_TYPE_RELATED_ELEMENTS));
                command.Parameters.Add(new SqlParameter("baza3", SqlDbType.Int) { Value = 0 });

                foreach (var item in relatedElements)
                {
                    var idParameter = new SqlParameter("id1", item.DocumentId);
                    var baza1Parameter = new SqlParameter("baza1", item.Type);

                    command.Parameters.Add(idParameter);
                    command.Parameters.Add(baza1Parameter);

                    command.ExecuteNonQuery();

                    command.Parameters.Remove(idParameter);
                    command.Parameters.Remove(baza1Parameter);
                }

                command.Connection.Close();
            }
        }

        /// <summary>
        /// Uses a fresh context only to run the same check that AddRelatedElements applies.
        /// </summary>
        public bool CheckIfExist(int id, RelatedElementType type)
        {
            using (var context = _tradeDbContextFactory.Create())
            {
                return RelatedElementExist(id, type, context);
            }
        }
    }
}

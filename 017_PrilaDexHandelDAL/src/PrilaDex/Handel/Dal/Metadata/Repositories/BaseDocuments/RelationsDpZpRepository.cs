/*
 * Stores links between DP rows and a ZP id in HM.RelationsDpZp by running parameterized SQL over
 * the connection of a trade context that each call creates and disposes. Each method opens and
 * closes that connection itself and returns true on success. Any exception becomes false, so
 * callers get no error details.
 */
using PrilaDex.Handel.Interfaces.Metadata.Repositories;
using System;

namespace PrilaDex.Handel.Dal.Metadata.Repositories.BaseDocuments
{
    public class RelationsDpZpRepository : IRelationsDpZpRepository
    {
        private readonly ITradeDbContextFactory tradeDbContextFactory;

        public RelationsDpZpRepository(ITradeDbContextFactory tradeDbContextFactory)
        {
            this.tradeDbContextFactory = tradeDbContextFactory;
        }

        public bool AddRelationDpZp(int docId, int nodeId, int zpId)
        {
            using (var context = tradeDbContextFactory.Create())
            {
                try
                {
                    var command = context.Database.Connection.CreateCommand();
                    // The table variable holds one row. The UPDATE sets its DpId from the HM.DP
                    // row whose super equals docId and lp equals nodeId. If several DP rows match,
                    // only one is used. If none match, DpId stays null and the final INSERT copies
                    // that null.
                    command.CommandText = 
                        "DECLARE @RelationsZp table(DpId INT, NodeId INT, ZpId INT); " +
                        "INSERT INTO @RelationsZp (NodeId, ZpId) VALUES (@nodeId, @zpId); " +
                        "UPDATE @RelationsZp SET DpId = dp.Id FROM @RelationsZp INNER JOIN HM.DP dp on dp.super = @docId and dp.lp = @nodeId; " +
                        "INSERT INTO HM.RelationsDpZp(DpId, ZpId) SELECT r.DpId, r.ZpId FROM @RelationsZp r;"; 

                    command.CommandType = System.Data.CommandType.Text;
                    command.Parameters.Add(new System.Data.SqlClient.SqlParameter("@docId", docId));
                    command.Parameters.Add(new System.Data.SqlClient.SqlParameter("@nodeId", nodeId));
                    command.Parameters.Add(new System.Data.SqlClient.SqlParameter("@zpId", zpId));
                    
                    command.Connection.Open();
                    // Runs the whole batch. The returned reader is not read; the method only
                    // checks whether execution threw.
                    command.ExecuteReader();
                    command.Connection.Close();
                    return true;
                }
                catch(Exception)
                {
                    // Connection, SQL and constraint errors all end here as false.
                    return false;
                }
            }
        }

        public bool UpdateRelationDpZp(int dpId, int zpId)
        {
            using (var context = tradeDbContextFactory.Create())
            {
                try
                {
                    var command = context.Database.Connection.CreateCommand();
                    // Changes ZpId on every relation row with this DpId. If no row matches, the
                    // call still returns true.
                    command.CommandText =
                       "UPDATE HM.RelationsDpZp " +
                       "SET ZpId = @zpId " +
                       "WHERE DpId = @dpId";

                    command.CommandType = System.Data.CommandType.Text;
                    command.Parameters.Add(new System.Data.SqlClient.SqlParameter("@dpId", dpId));
                    command.Parameters.Add(new System.Data.SqlClient.SqlParameter("@zpId", zpId));

                    command.Connection.Open();
                    command.ExecuteReader();
                    command.Connection.Close();
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }
    }
}

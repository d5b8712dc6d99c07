/*
 * Two private helpers of the partial service, each opening its own SQL connection from the given
 * connection string. The first tags a warehouse document header in HM.MG with a production order
 * and a trash flag. It then links the document's item rows in HM.MZ to that order's BOM or trash
 * lines by item ID. The second returns the item row ID on a correction document for a given
 * position number. Both swallow exceptions: the update then does nothing and the lookup returns 0.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Dynamic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;
using Newtonsoft.Json;
using Symfonia.ApplicationModules.BusinessServices.WdbBase;
using Symfonia.CDN.Apix;
using Symfonia.CDN.Apix.Dispatch;
using Symfonia.CDN.Apix.Interfaces;
using PrilaDex.ManufacturingOrder;

namespace PrilaDex.Manufacturing.Integration.Services
{
    public partial class IntegrationService : IIntegrationService
    {


        /// <summary>
        /// Ustawienia ProductionLineID i ProductionOrderID w zapisach pozycji dokumentów MG(HM.MZ)
        /// </summary>
        private void UpdateTableMGanMZ(string connectionString, int orderID, int documentId, int isTrash)
        {
            // Any failure, including a failed connection, is caught and ignored, so callers get no
            // sign that nothing was written.
            try
            {
                using (var connection = new SqlConnection(connectionString))
                {
                    using (var command = new SqlCommand())
                    {
                        // The connection was just created, so it is closed here and Open always
                        // runs.
                        if (connection.State != ConnectionState.Open)
                        {
                            connection.Open();
                        }
                        command.Connection = connection;
                        // The parameters are added once and shared by both UPDATE statements,
                        // which reuse the same command.
                        command.Parameters.AddWithValue("@orderID", orderID);
                        command.Parameters.AddWithValue("@isTrash", isTrash);
                        command.Parameters.AddWithValue("@documentId", documentId);

                        command.CommandText = "UPDATE HM.MG SET ProductionOrderID = @orderID, IsProductionTrash = @isTrash WHERE id = @documentId";
                        command.ExecuteNonQuery();
                        // An isTrash of 0 links rows to the order's BOM lines; any other value,
                        // e.g. 1, links them to its trash lines.
                        if (isTrash == 0)
                        {
                            // Each MZ row of the document takes the ID of the line with the same
                            // item (idtw) in this order; rows whose item has no matching line keep
                            // their old ProductionLineID.
                            command.CommandText =
                        @"UPDATE HM.MZ SET ProductionLineID = ProductionOrderBOM.ID FROM
                        HM.MZ INNER JOIN
                        MF.ProductionOrderBOM ON ProductionOrderBOM.ItemID = MZ.idtw and ProductionOrderBOM.OrderID = @orderID 
                        AND MZ.super = @documentId";
                        }
                        else
                        {
                            command.CommandText =
                        @"UPDATE HM.MZ SET ProductionLineID = ProductionOrderTrash.ID FROM
                        HM.MZ INNER JOIN
                        MF.ProductionOrderTrash ON ProductionOrderTrash.ItemID = MZ.idtw and ProductionOrderTrash.OrderID = @orderID 
                        AND MZ.super = @documentId";
                        }
                        command.ExecuteNonQuery();
                    }
                }
            }
            catch (Exception exp)
            {

            }
        }


        /// <summary>
        /// Metoda (funkcja) zwracjąca ID pozycji na dokumencie MG dla podanego LPPOS(LP) korekty RW lub PW
        /// </summary>
        private int GetIDPosCorrection(string connectionString, int? documentId, int? lpPos)
        {
            // A missing document or position yields 0, the same value returned for not found and
            // for errors.
            if (!documentId.HasValue || !lpPos.HasValue)
            {
                return 0;
            }
            try
            {
                using (var connection = new SqlConnection(connectionString))
                {
                    using (var command = new SqlCommand())
                    {
                        if (connection.State != ConnectionState.Open)
                        {
                            connection.Open();
                        }
                        command.Connection = connection;

                        // Only rows with kompensata=0 count, and the subquery yields the document
                        // ID only when it exists in HM.MG; with top 1 and no ORDER BY, duplicate
                        // positions return an arbitrary row.
                        command.CommandText = "select top 1 mz.id from hm.mz where super =( select top 1 id from hm.mg where mg.id=@documentId) and mz.lp=@lpPos and mz.kompensata=0";
                        command.Parameters.AddWithValue("@documentId", documentId.Value);
                        command.Parameters.AddWithValue("@lpPos", lpPos.Value);
                        var result = command.ExecuteScalar();
                        int idpos;
                        // A null result (no row) or a DBNull (empty string) falls through to 0; a
                        // value such as 154 parses and is returned.
                        if (result != null && !string.IsNullOrEmpty(result.ToString()) && int.TryParse(result.ToString(), out idpos))
                        {

                            return idpos;
                        }
                        return 0;
                    }
                }
            }
            catch (Exception exp)
            {
                return 0;
            }

        }
    }
}

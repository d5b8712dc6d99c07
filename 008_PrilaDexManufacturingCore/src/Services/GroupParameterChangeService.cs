/*
 * Applies one set of attribute changes to many products at once and reports which of those
 * products are locked. GroupChangeParameters turns the product id list into a comma-separated
 * string with GenerateListOfIds. Then, for each change flag that is set, it runs one UPDATE per
 * column through UpdateSqlColumn and compares the affected-row count with the number of ids,
 * adding a warning line when they differ. GetLockedProducts reads lock rows for an id string of
 * the same form. Both queries pass the id string through SanitizeIds before putting it into SQL,
 * and every method runs its commands on the caller's connection, which must already be open.
 */
using PrilaDex.Manufacturing.Core.Models;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

namespace PrilaDex.Manufacturing.Core.Services
{
    public static class GroupParameterChangeService
    {
        /// <summary>
        /// Returns one LockedProduct per ProductionSysDataLock row whose KeyValue is among the
        /// given ids and whose ObjectName is 'ProductionItemAttributes'. The product code and name
        /// come from HM.TW, joined on its id. If the id string holds no valid integers it becomes
        /// '-1', so the list is empty unless a lock row has that key.
        /// </summary>
        public static List<LockedProduct> GetLockedProducts(SqlConnection connection, string idsString)
        {
            var lockedProducts = new List<LockedProduct>();

            // The order of the columns in this SELECT fixes the ordinals 0 to 3 read below, so
            // reordering it means changing the GetString indexes too.
            string lockedProductsQuery = "SELECT        HM.TW.kod, HM.TW.nazwa, MF.ProductionSysDataLock.UserID, MF.ProductionSysDataLock.WorkstationID\r\n" +
            $"FROM            MF.ProductionSysDataLock LEFT OUTER JOIN\r\n                         HM.TW ON MF.ProductionSysDataLock.KeyValue = HM.TW.id\r\nWHERE        (MF.ProductionSysDataLock.KeyValue IN ( {SanitizeIds(idsString)} )) AND (MF.ProductionSysDataLock.ObjectName = 'ProductionItemAttributes')";

            using (SqlCommand lockedProductsQueryCommand = new SqlCommand(lockedProductsQuery, connection))
            {
                // Both using blocks close the reader and the command before the method returns,
                // which leaves the connection free for the caller's next command.
                using (SqlDataReader reader = lockedProductsQueryCommand.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // GetString requires each of the four selected columns to hold a string
                        // type.
                        var productCode = reader.GetString(0);
                        var productName = reader.GetString(1);
                        var userId = reader.GetString(2);
                        var workstation = reader.GetString(3);
                        var lockedProduct = new LockedProduct();
                        lockedProduct.ProductName = productName;
                        lockedProduct.ProductCode = productCode;
                        lockedProduct.UserID = userId;
                        lockedProduct.WorkstationID = workstation;
                        lockedProducts.Add(lockedProduct);
                    }
                }
            }

            return lockedProducts;
        }

        /// <summary>
        /// Builds the text used in IN lists. For [3, 7, 12] the loop gives '3, 7, 12, ' and the
        /// last two characters are cut, which leaves '3, 7, 12'. A null or empty list gives '-1'
        /// instead, so the IN clause still parses and matches only a row whose key is -1.
        /// </summary>
        public static string GenerateListOfIds(List<int> productsIds)
        {
            string productsIdsList =  string.Empty;

            if (productsIds != null && productsIds.Count > 0)
            {

                foreach (var productId in productsIds)
                {
                    productsIdsList += productId.ToString() + ", ";
                }

                productsIdsList = productsIdsList.Remove(productsIdsList.Length - 2, 2);
            }
            else
            {
                productsIdsList = "-1";
            }

            return productsIdsList;
        }

        public static int UpdateSqlColumn(SqlConnection connection, string idsString, string colName, object value)
        {
            int rowsUpdated = 0;

            string sql = "UPDATE [MF].[ProductionItemAttributes] SET " + QuoteIdentifier(colName) + " = @NewValue WHERE HMID IN ( " + SanitizeIds(idsString) + " );";

            using (SqlCommand command = new SqlCommand(sql, connection))
            {
                // A parameter whose Value is null counts as not supplied, so a null value is sent
                // as DBNull.Value and sets the column to NULL.
                command.Parameters.AddWithValue("@NewValue", value ?? System.DBNull.Value);

                // Execute the update
                rowsUpdated = command.ExecuteNonQuery();
            }

            return rowsUpdated;
        }

        /// <summary>
        /// Keeps only the comma-separated pieces that parse as int after trimming and joins them
        /// again with ', '. For ' 5, x, 9 ' the result is '5, 9'. For null, empty or all-invalid
        /// input the result is '-1'. The pieces are kept as the trimmed text, not reformatted, so
        /// '007' stays '007'.
        /// </summary>
        private static string SanitizeIds(string idsString)
        {
            var ids = (idsString ?? string.Empty).Split(',')
                .Select(s => s.Trim())
                .Where(s => int.TryParse(s, out _))
                .ToList();

            return ids.Count > 0 ? string.Join(", ", ids) : "-1";
        }

        /// <summary>
        /// Wraps the name in square brackets and doubles any ']' inside it, so 'a]b' becomes
        /// '[a]]b]' and SQL Server reads it as one identifier. A null name becomes '[]'.
        /// </summary>
        private static string QuoteIdentifier(string colName)
        {
            return "[" + (colName ?? string.Empty).Replace("]", "]]") + "]";
        }

        /// <summary>
        /// Runs the updates in a fixed order: Width, Length, Height, Volume, Weight, DeliveryDays,
        /// the lot, serial and reservation trio, Traceability, SequencePattern, QTYPrecision and
        /// ItemGroupID. Each column is a separate UPDATE. If one of them throws, the earlier ones
        /// have already run and the exception leaves the method with no warnings returned.
        /// </summary>
        public static string GroupChangeParameters(List<int> productsIds, SqlConnection connection, GroupParameterChangeDetails groupParameterChangeDetails)
        {
            string idsList = GenerateListOfIds(productsIds);

            string warningMessageLog = string.Empty;

            if (groupParameterChangeDetails.ChangeWidth)
            {
                string columnName = "Width";
                int rowsUpdatedCount = UpdateSqlColumn(connection, idsList, columnName, groupParameterChangeDetails.WidthValue);

                // The count is compared with productsIds.Count(), which includes duplicates. For
                // ids [4, 4, 9] at most two rows change, so 2 against 3 adds a warning. Ids with
                // no ProductionItemAttributes row also lower the count. An empty list becomes '-1'
                // with a Count() of 0, so no warning appears unless a row with HMID -1 exists.
                if (rowsUpdatedCount != productsIds.Count())
                {
                    // Each warning line names the column and shows updated against requested
                    // counts, separated by one backslash, since '\\' in the interpolated string
                    // yields one.
                    warningMessageLog += $"Kolumna {columnName} nie została wypełniona dla wszystkich towarów {rowsUpdatedCount}\\{productsIds.Count()} \n";
                }
            }


            if (groupParameterChangeDetails.ChangeLength)
            {
                string columnName = "Length";
                int rowsUpdatedCount = UpdateSqlColumn(connection, idsList, columnName, groupParameterChangeDetails.LengthValue);

                if (rowsUpdatedCount != productsIds.Count())
                {
                    warningMessageLog += $"Kolumna {columnName} nie została wypełniona dla wszystkich towarów {rowsUpdatedCount}\\{productsIds.Count()} \n";
                }
            }


            if (groupParameterChangeDetails.ChangeHeight)
            {
                string columnName = "Height";
                int rowsUpdatedCount = UpdateSqlColumn(connection, idsList, columnName, groupParameterChangeDetails.HeightValue);

                if (rowsUpdatedCount != productsIds.Count())
                {
                    warningMessageLog += $"Kolumna {columnName} nie została wypełniona dla wszystkich towarów {rowsUpdatedCount}\\{productsIds.Count()} \n";
                }
            }


            if (groupParameterChangeDetails.ChangeVolume)
            {
                string columnName = "Volume";
                int rowsUpdatedCount = UpdateSqlColumn(connection, idsList, columnName, groupParameterChangeDetails.VolumeValue);

                if (rowsUpdatedCount != productsIds.Count())
                {
                    warningMessageLog += $"Kolumna {columnName} nie została wypełniona dla wszystkich towarów {rowsUpdatedCount}\\{productsIds.Count()}\n";
                }
            }


            if (groupParameterChangeDetails.ChangeWeight)
            {
                string columnName = "Weight";
                int rowsUpdatedCount = UpdateSqlColumn(connection, idsList, columnName, groupParameterChangeDetails.WeightValue);

                if (rowsUpdatedCount != productsIds.Count())
                {
                    warningMessageLog += $"Kolumna {columnName} nie została wypełniona dla wszystkich towarów {rowsUpdatedCount}\\{productsIds.Count()}\n";
                }
            }


            if (groupParameterChangeDetails.ChangeDeliveryDays)
            {
                string columnName = "DeliveryDays";
                int rowsUpdatedCount = UpdateSqlColumn(connection, idsList, columnName, groupParameterChangeDetails.DeliveryDaysValue);

                if (rowsUpdatedCount != productsIds.Count())
                {
                    warningMessageLog += $"Kolumna {columnName} nie została wypełniona dla wszystkich towarów {rowsUpdatedCount}\\{productsIds.Count()} \n";
                }
            }


            // One flag drives three columns: EnableLotNumbers, EnableSerialNumbers and
            // ReservationOfOrderDeliveryNumber. Each gets its own value and its own count check,
            // so this block can add up to three warning lines.
            if (groupParameterChangeDetails.ChangeChkLotNumberOrSerialNumber)
            {
                string columnName = "EnableLotNumbers";
                int rowsUpdatedCount = 0;
                rowsUpdatedCount = UpdateSqlColumn(connection, idsList, columnName, groupParameterChangeDetails.ChkLotNumberValue);

                if (rowsUpdatedCount != productsIds.Count())
                {
                    warningMessageLog += $"Kolumna {columnName} nie została wypełniona dla wszystkich towarów {rowsUpdatedCount}\\{productsIds.Count()}  \n";
                }

                rowsUpdatedCount = 0;
                columnName = "EnableSerialNumbers";
                rowsUpdatedCount = UpdateSqlColumn(connection, idsList, columnName, groupParameterChangeDetails.ChkSerialNumberValue);

                if (rowsUpdatedCount != productsIds.Count())
                {
                    warningMessageLog += $"Kolumna {columnName} nie została wypełniona dla wszystkich towarów {rowsUpdatedCount}\\{productsIds.Count()}  \n";
                }

                rowsUpdatedCount = 0;
                columnName = "ReservationOfOrderDeliveryNumber";
                rowsUpdatedCount = UpdateSqlColumn(connection, idsList, columnName, groupParameterChangeDetails.ChkReservationValue);

                if (rowsUpdatedCount != productsIds.Count())
                {
                    warningMessageLog += $"Kolumna {columnName} nie została wypełniona dla wszystkich towarów {rowsUpdatedCount}\\{productsIds.Count()}  \n";
                }
            }

            if (groupParameterChangeDetails.ChangeChkTraceability)
            {
                string columnName = "Traceability";
                int rowsUpdatedCount = 0;
                rowsUpdatedCount = UpdateSqlColumn(connection, idsList, columnName, groupParameterChangeDetails.ChkTraceabilityValue);

                if (rowsUpdatedCount != productsIds.Count())
                {
                    warningMessageLog += $"Kolumna {columnName} nie została wypełniona dla wszystkich towarów {rowsUpdatedCount}\\{productsIds.Count()}  \n";
                }
            }

            if (groupParameterChangeDetails.ChangeSequencePattern)
            {
                string columnName = "SequencePattern";
                int rowsUpdatedCount = 0;
                rowsUpdatedCount = UpdateSqlColumn(connection, idsList, columnName, groupParameterChangeDetails.SequencePatternValue);

                if (rowsUpdatedCount != productsIds.Count())
                {
                    warningMessageLog += $"Kolumna {columnName} nie została wypełniona dla wszystkich towarów {rowsUpdatedCount}\\{productsIds.Count()}  \n";
                }
            }
            
            if (groupParameterChangeDetails.ChangeQTYPrecision)
            {
                string columnName = "QTYPrecision";
                int rowsUpdatedCount = 0;
                rowsUpdatedCount = UpdateSqlColumn(connection, idsList, columnName, groupParameterChangeDetails.QTYPrecisionValue);

                if (rowsUpdatedCount != productsIds.Count())
                {
                    warningMessageLog += $"Kolumna {columnName} nie została wypełniona dla wszystkich towarów {rowsUpdatedCount}\\{productsIds.Count()}  \n";
                }
            }


            if (groupParameterChangeDetails.ChangeItemGroup)
            {
                string columnName = "ItemGroupID";
                int rowsUpdatedCount = 0;
                rowsUpdatedCount = UpdateSqlColumn(connection, idsList, columnName, groupParameterChangeDetails.ItemGroupValue);

                if (rowsUpdatedCount != productsIds.Count())
                {
                    warningMessageLog += $"Kolumna {columnName} nie została wypełniona dla wszystkich towarów {rowsUpdatedCount}\\{productsIds.Count()}  \n";
                }
            }
            // An empty string comes back when no flag is set or when every count matched.
            return warningMessageLog;
        }
    }
}

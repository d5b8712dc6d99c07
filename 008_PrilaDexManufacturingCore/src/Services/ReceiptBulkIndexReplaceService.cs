/*
 * Replaces one element of production recipe cards, either an input item line (BOM), a cost line
 * (Koszt) or a waste line (Odpad), on many cards at once. GetProductionReceiptsSql and
 * GetAllRecipesForItem read candidate cards by SQL. ReplaceRecipe then handles each chosen card in
 * turn: script hook, validation, PrepareRecipeToReplace to rename, cancel and archive the
 * original, CloneAndPrepareNewRecipe to copy it under the new code, ReplaceRecipeElement to swap
 * the line, then validation and commit. Each step commits by itself, so when a later step fails,
 * RollbackChanges deletes the clone and restores the original's code and status. The methods share
 * the caller's UnitOfWork and Globals.BISession, and report through ServiceResponse messages that
 * accumulate.
 */
using DevExpress.Data.Filtering;
using DevExpress.Persistent.Base;
using DevExpress.Xpo;
using DevExpress.Xpo.DB.Exceptions;
using DevExpress.XtraEditors;
using PrilaDex.Manufacturing.Core.Business;
using PrilaDex.Manufacturing.Core.Copying;
using PrilaDex.Manufacturing.Core.Enums;
using PrilaDex.Manufacturing.Core.Models;
using PrilaDex.Manufacturing.Core.Scripting;
using PrilaDex.Manufacturing.Integration;
using PrilaDex.Validation;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;

namespace PrilaDex.Manufacturing.Core.Services
{
    /// <summary>
    /// Holds no fields. Every method works on the session, connection or unit of work handed to it,
    /// or on Globals.BISession, and the call order that matters is the one ReplaceRecipe follows.
    /// Each method here only ever sets IsSuccess to false, so a response that nothing failed on
    /// keeps whatever value ServiceResponse starts with.
    /// </summary>
    public static class ReceiptBulkIndexReplaceService
    {
        /// <summary>
        /// Reads the current quantity of the element being replaced from one card. For BOM and
        /// waste this is the line whose item HMID matches itemPodmieniany; for costs it is the line
        /// whose cost ID matches costPodmieniany. Only the argument for the chosen type is read, so
        /// the other may be null. When the matching line is missing, the Find method's failure and
        /// message are passed on.
        /// </summary>
        public static ServiceResponse<double> GetIloscIndeksuPodmienianego(ProductionReceipt recipe, ProductionInventoryItem itemPodmieniany, ProductionCosts costPodmieniany, ReceiptIndexToReplaceType? receiptIndexToReplaceType)
        {
            ServiceResponse<double> response = new ServiceResponse<double>();
            // -1 remains the result when the type is null or matches no branch. It is also the
            // result for BOM when recipe is null, because that case falls through the else-if
            // chain rather than failing. For Odpad and Koszt, a null recipe makes the Find method
            // throw inside its own try, and the call comes back as a failure.
            response.Data = -1;
            try
            {
                if (receiptIndexToReplaceType == ReceiptIndexToReplaceType.BOM && recipe != null)
                {
                    // FindProductionReceiptBom fails when no line with that HMID exists; its
                    // message is appended and Data keeps the -1 sentinel.
                    var foundBom = FindProductionReceiptBom(recipe, itemPodmieniany.HMID);
                    if (!foundBom.IsSuccess)
                    {
                        response.IsSuccess = false;
                        response.Message += foundBom.Message;
                        return response;
                    }
                    // The line quantity is converted to double, so a BOM line holding 2.5 comes
                    // back as 2.5.
                    response.Data = Convert.ToDouble(foundBom.Data.ItemQTY);
                }
                else if (receiptIndexToReplaceType == ReceiptIndexToReplaceType.Odpad)
                {
                    var foundTrash = FindProductionReceiptTrash(recipe, itemPodmieniany.HMID);
                    if (!foundTrash.IsSuccess)
                    {
                        response.IsSuccess = false;
                        response.Message += foundTrash.Message;
                        return response;
                    }
                    response.Data = Convert.ToDouble(foundTrash.Data.ItemQTY);
                }
                else if (receiptIndexToReplaceType == ReceiptIndexToReplaceType.Koszt)
                {
                    // For costs the line is found by costPodmieniany.ID, and QTY is read instead
                    // of ItemQTY.
                    var foundReceiptCost = FindProductionReceiptCost(recipe, costPodmieniany.ID);
                    if (!foundReceiptCost.IsSuccess)
                    {
                        response.IsSuccess = false;
                        response.Message += foundReceiptCost.Message;
                        return response;
                    }
                    response.Data = Convert.ToDouble(foundReceiptCost.Data.QTY);
                }
                
                return response;
            }
            catch (Exception ex)
            {
                response.IsSuccess = false;
                response.Message += "Wystąpił nieoczekiwany wyjątek podczas próby pobrania ilości indeksu zamienianego:\r\n" + ex.Message + "\r\n";
                return response;
            }
        }

        /// <summary>
        /// Returns recipeCode unchanged once IsRecipeBlocked reports the card with recipeID as
        /// free. When the card is locked or the lock lookup fails, IsRecipeBlocked's message is
        /// passed on and Data is not set.
        /// </summary>
        public static ServiceResponse<string> GenerateNewRecipeCode(int recipeID, string recipeCode)
        {
            ServiceResponse<string> response = new ServiceResponse<string>();
            try
            {
                var result1 = IsRecipeBlocked(recipeID, recipeCode);
                // A failed lookup blocks the code just as a found lock does, so a database error
                // is treated like a locked card.
                if (!result1.IsSuccess || result1.Data)
                {
                    response.IsSuccess = false;
                    response.Message += result1.Message;
                    return response;
                }
                response.Data = recipeCode;
                return response;
            }
            catch (Exception ex)
            {
                response.IsSuccess = false;
                response.Message += "Wystąpił nieoczekiwany wyjątek podczas generowania nowego kodu dla karty:\r\n" + ex.Message + "\r\n";
                return response;
            }
        }

        /// <summary>
        /// Asks INFORMATION_SCHEMA whether a table exists. When tableColumnName is given, it also
        /// asks whether that column exists in the table, and both must hold for true. The command
        /// runs on the caller's connection, which ExecuteScalar needs already open. Unlike the
        /// other methods here, any SQL error is not caught and goes to the caller.
        /// </summary>
        public static bool CheckIsTableOrColumnExists(SqlConnection connecton, string tableSchemaName, string tableName, string tableColumnName = null)
        {
            string columnCheckPart = string.Empty;
            // The column test is added only for a non-empty column name, and the matching
            // parameter further down is added under the same condition, so the query never refers
            // to an unbound @tableColumnName.
            if(!string.IsNullOrEmpty(tableColumnName))
                columnCheckPart = @" AND EXISTS (
                                                  SELECT CAST(1 AS BIT) 
                                                  FROM INFORMATION_SCHEMA.COLUMNS 
                                                  WHERE TABLE_SCHEMA = @tableSchemaName AND TABLE_NAME = @tableName
                                                  AND COLUMN_NAME = @tableColumnName
                                               )";

            string query = $@"
                               IF EXISTS (
                               SELECT 1 
                               FROM INFORMATION_SCHEMA.TABLES 
                               WHERE TABLE_SCHEMA = @tableSchemaName AND TABLE_NAME = @tableName
                               {columnCheckPart}
                            )
                               SELECT CAST(1 AS BIT) AS IsTableOrColumnExists
                            ELSE
                               SELECT CAST(0 AS BIT) AS IsTableOrColumnExists";

            SqlCommand command = new SqlCommand(query, connecton);
            // A null schema or table name is sent as an empty string, so the parameter always
            // carries a value and the comparison runs against an empty name.
            command.Parameters.AddWithValue("@tableSchemaName", tableSchemaName ?? string.Empty);
            command.Parameters.AddWithValue("@tableName", tableName ?? string.Empty);
            if (!string.IsNullOrEmpty(tableColumnName))
                command.Parameters.AddWithValue("@tableColumnName", tableColumnName);
            // Both branches of the IF select a single BIT, which ADO.NET returns as a bool, so the
            // cast holds for either answer.
            return (bool)command.ExecuteScalar();
        }

        /// <summary>
        /// Lists the non-cancelled cards (Status other than -1) that hold the old element in the
        /// section chosen by receiptIndexToReplaceType and do not already hold the new one. There
        /// is one row per matching line, with the card header, line quantity, unit, and display
        /// texts for group and status. The three queries use the same column names (ItemQTY,
        /// ItemUoM, and for BOM and waste also ItemSourceSiteID and ItemSourceSiteCode), so a
        /// caller reads the table the same way for each type.
        /// </summary>
        public static ServiceResponse<DataTable> GetProductionReceiptsSql(string itemId_Old, string itemId_New, SqlConnection uiSessionDbConnection, ReceiptIndexToReplaceType? receiptIndexToReplaceType, List<int> userDepartmentList)
        {
            ServiceResponse<DataTable> response = new ServiceResponse<DataTable>();
            // Without this step, the NOT IN filter would drop every row when new equals old, since
            // every card holding the old element would also hold the "new" one. "-1" is used in
            // place of the new ID, and a blank new ID is replaced the same way.
            if (string.IsNullOrWhiteSpace(itemId_New) || itemId_New == itemId_Old)
            {
                itemId_New = "-1";
            }
            // Read from the global session; admins skip the department filter appended below.
            bool isAdmin = Globals.BISession.UserInfo.CurrentUserData.IsAdmin;

            // Builds a comma list for the SQL IN clause. Each ID is followed by ", " and the last
            // two characters are then cut, so [3, 7] gives "3, 7, " and then "3, 7". A null or
            // empty list becomes "-1", so the IN list is never empty, which SQL Server would
            // reject.
            string userDepartmentListString = string.Empty;
            if (userDepartmentList != null && userDepartmentList.Count > 0)
            {
                foreach (var departmentId in userDepartmentList)
                {
                    userDepartmentListString += $"{departmentId.ToString()}, ";
                }
                userDepartmentListString = userDepartmentListString.Remove(userDepartmentListString.Length - 2, 2);                
            }
            else
            {
                userDepartmentListString = "-1";
            }
            
            try
            {
                string query = string.Empty;
                 
                // A null type, or a value with no case, leaves query empty. Fill then throws
                // because the command has no text, and the catch turns that into a failed
                // response.
                switch (receiptIndexToReplaceType)
                {
                    case ReceiptIndexToReplaceType.BOM:
                        // BOM section: joins each card to its product item for ItemCode and UoM,
                        // and to its BOM lines. The source site's code comes from HM.KH by a
                        // sub-select, which yields NULL when the line has no site.
                        query = @"SELECT
                                            MF.ProductionReceipt.ID,
                                            MF.ProductionReceipt.ReceiptCode,
                                            MF.ProductionReceipt.ReceiptName,
                                            MF.ProductionInventoryItem.ItemCode, 
                                            MF.ProductionInventoryItem.UoM,
                                            MF.ProductionReceipt.Status,
                                            MF.ProductionReceipt.WorkUnit,
                                            MF.ProductionReceipt.Workhours,
                                            MF.ProductionReceipt.IsDirty,
                                            MF.ProductionReceiptBOM.ItemQTY,
                                            MF.ProductionReceiptBOM.SourceSiteID As ItemSourceSiteID, 
                                            (SELECT HM.KH.kod FROM HM.KH WHERE HM.KH.id = MF.ProductionReceiptBOM.SourceSiteID) AS ItemSourceSiteCode,
                                            MF.ProductionReceiptBOM.ItemUoM AS ItemUoM,
                                            CASE ReceiptGroup
                                            WHEN 1 THEN 'Półprodukt'
                                            WHEN 2 THEN 'Wyrób gotowy'
                                            ELSE 'Inne' 
                                            END AS ReceiptGroupDesc,

                                            CASE Status 
                                            WHEN - 1 THEN 'Anulowana'
                                            WHEN 0 THEN 'Robocza' 
                                            ELSE 'Zatwierdzona'
                                            END AS ReceiptStatus,

                                            MF.ProductionReceipt.ReceiptGroup,  
                                            MF.ProductionReceipt.UnitPrice,
                                            MF.ProductionReceipt.DepartmentID 

                                            FROM            
                                             MF.ProductionReceipt 
                                            INNER JOIN 
                                             MF.ProductionInventoryItem ON MF.ProductionInventoryItem.HMID = MF.ProductionReceipt.ItemID  
                                            INNER JOIN
                                             MF.ProductionReceiptBOM on MF.ProductionReceiptBOM.ReceiptID =  MF.ProductionReceipt.ID  
                                            Where 
                                             ProductionReceiptBOM.ItemID = @itemIdOld
                                                and Status <> -1
                                                and @itemIdNew NOT IN (SELECT ItemID FROM MF.ProductionReceiptBOM WHERE MF.ProductionReceiptBOM.ReceiptID = MF.ProductionReceipt.ID)";
                        // Appended after the WHERE so that non-admins see only cards of their own
                        // departments or cards with no department. The same clause is used in all
                        // three cases.
                        if(!isAdmin)
                            query += $@"and (MF.ProductionReceipt.DepartmentID in ( {userDepartmentListString} ) or MF.ProductionReceipt.DepartmentID is null )";
                        break;
                    case ReceiptIndexToReplaceType.Koszt:
                        // Cost section: the cost line's QTY and UoM are renamed ItemQTY and
                        // ItemUoM to match the other two queries, and this query returns no site
                        // columns. The inner join with ProductionCosts leaves out cost lines whose
                        // CostID has no ProductionCosts row.
                        query = @"SELECT
                                            MF.ProductionReceipt.ID,
                                            MF.ProductionReceipt.ReceiptCode,
                                            MF.ProductionReceipt.ReceiptName,
                                            MF.ProductionInventoryItem.ItemCode,
                                            MF.ProductionInventoryItem.UoM,
                                            MF.ProductionReceipt.Status,
                                            MF.ProductionReceipt.WorkUnit, 
                                            MF.ProductionReceipt.Workhours,
                                            MF.ProductionReceipt.IsDirty,
                                            MF.ProductionReceiptCost.QTY AS ItemQTY,
                                            MF.ProductionReceiptCost.UoM AS ItemUoM,
                                            
                                            CASE ReceiptGroup
                                            WHEN 1 THEN 'Półprodukt'
                                            WHEN 2 THEN 'Wyrób gotowy'
                                            ELSE 'Inne' 
                                            END AS ReceiptGroupDesc,

                                            CASE Status 
                                            WHEN - 1 THEN 'Anulowana'
                                            WHEN 0 THEN 'Robocza' 
                                            ELSE 'Zatwierdzona'
                                            END AS ReceiptStatus,

                                            MF.ProductionReceipt.ReceiptGroup,  
                                            MF.ProductionReceipt.UnitPrice,
                                            MF.ProductionReceipt.DepartmentID 

                                            FROM            
                                             MF.ProductionReceipt 
                                            INNER JOIN
                                             MF.ProductionReceiptCost on MF.ProductionReceiptCost.ReceiptID =  MF.ProductionReceipt.ID  
                                            INNER JOIN 
                                             MF.ProductionInventoryItem ON MF.ProductionInventoryItem.HMID = MF.ProductionReceipt.ItemID  
                                            INNER JOIN 
                                             MF.ProductionCosts ON  MF.ProductionCosts.ID = MF.ProductionReceiptCost.CostID
                                            Where 
                                             ProductionReceiptCost.CostID = @itemIdOld 
                                                and  Status <> -1  
                                                and @itemIdNew NOT IN (SELECT CostID FROM MF.ProductionReceiptCost WHERE MF.ProductionReceiptCost.ReceiptID = MF.ProductionReceipt.ID)";
                        if (!isAdmin)
                            query += $@"and (MF.ProductionReceipt.DepartmentID in ( {userDepartmentListString} ) or MF.ProductionReceipt.DepartmentID is null )";
                        break;
                    case ReceiptIndexToReplaceType.Odpad:
                        // Waste section: the line's destination site (DestSiteID) is returned
                        // under the same ItemSourceSiteID and ItemSourceSiteCode names that the
                        // BOM query uses for its source site.
                        query = @"SELECT
                                            MF.ProductionReceipt.ID,
                                            MF.ProductionReceipt.ReceiptCode,
                                            MF.ProductionReceipt.ReceiptName,
                                            MF.ProductionInventoryItem.ItemCode, 
                                            MF.ProductionInventoryItem.UoM,
                                            MF.ProductionReceipt.Status,
                                            MF.ProductionReceipt.WorkUnit,  
                                            MF.ProductionReceipt.Workhours,
                                            MF.ProductionReceipt.IsDirty,
                                            MF.ProductionReceiptTrash.ItemQTY,
                                            MF.ProductionReceiptTrash.DestSiteID As ItemSourceSiteID, 
                                            (SELECT HM.KH.kod FROM HM.KH WHERE HM.KH.id = MF.ProductionReceiptTrash.DestSiteID) AS ItemSourceSiteCode,
                                            MF.ProductionReceiptTrash.ItemUoM AS ItemUoM,
                                            
                                            CASE ReceiptGroup
                                            WHEN 1 THEN 'Półprodukt'
                                            WHEN 2 THEN 'Wyrób gotowy'
                                            ELSE 'Inne' 
                                            END AS ReceiptGroupDesc,

                                            CASE Status 
                                            WHEN - 1 THEN 'Anulowana'
                                            WHEN 0 THEN 'Robocza' 
                                            ELSE 'Zatwierdzona'
                                            END AS ReceiptStatus,

                                            MF.ProductionReceipt.ReceiptGroup,  
                                            MF.ProductionReceipt.UnitPrice,
                                            MF.ProductionReceipt.DepartmentID 

                                            FROM            
                                             MF.ProductionReceipt 
                                            INNER JOIN 
                                             MF.ProductionInventoryItem ON MF.ProductionInventoryItem.HMID = MF.ProductionReceipt.ItemID  
                                            INNER JOIN
                                             MF.ProductionReceiptTrash on MF.ProductionReceiptTrash.ReceiptID =  MF.ProductionReceipt.ID  
                                            Where 
                                             ProductionReceiptTrash.ItemID = @itemIdOld 
                                               and  Status <> -1  
                                               and @itemIdNew NOT IN (SELECT ItemID FROM MF.ProductionReceiptTrash WHERE MF.ProductionReceiptTrash.ReceiptID = MF.ProductionReceipt.ID)";
                        if (!isAdmin)
                            query += $@"and (MF.ProductionReceipt.DepartmentID in ( {userDepartmentListString} ) or MF.ProductionReceipt.DepartmentID is null )";
                        break;
                }

                // The old and new IDs are bound as string parameters, while the department list is
                // written into the text. Fill opens the caller's connection if it is closed and
                // closes it again afterwards.
                var dataAdapter = new SqlDataAdapter(query, uiSessionDbConnection);
                dataAdapter.SelectCommand.Parameters.AddWithValue("@itemIdOld", itemId_Old);
                dataAdapter.SelectCommand.Parameters.AddWithValue("@itemIdNew", itemId_New);
                var dataTable = new DataTable();
                dataAdapter.Fill(dataTable);
                response.Data = dataTable;
                return response;
            }
            catch (Exception ex)
            {
                response.IsSuccess = false;
                response.Message += "Wystąpił nieoczekiwany wyjątek podczas pobierania listy kart technologicznych z bazy danych:\r\n" + ex.Message + "\r\n";
                return response;
            }
        }

        /// <summary>
        /// Scans every BOM line of the card and keeps the last one whose item HMID equals hmid,
        /// since the loop does not stop at a match. No match gives a failure with a message and no
        /// Data. A null receipt, or a line without an item, throws and comes back as a failed
        /// response.
        /// </summary>
        public static ServiceResponse<ProductionReceiptBOM> FindProductionReceiptBom(ProductionReceipt receipt, int hmid)
        {
            ServiceResponse<ProductionReceiptBOM> response = new ServiceResponse<ProductionReceiptBOM>();
            try
            {
                ProductionReceiptBOM foundElement = null;

                foreach (var bom in receipt.ProductionReceiptBOMs)
                {
                    if (bom.Item.HMID == hmid)
                        foundElement = bom;
                }

                if (foundElement == null)
                {
                    response.IsSuccess = false;
                    response.Message += "Nie udało się znaleźć BOMu na karcie.\r\n";
                    return response;
                }
                response.Data = foundElement;
                return response;
            }
            catch (Exception ex)
            {
                response.IsSuccess = false;
                response.Message += "Wystąpił nieoczekiwany wyjątek podczas próby znalezienia BOMu na karcie:\r\n" + ex.Message + "\r\n";
                return response;
            }
        }

        /// <summary>
        /// Same scan as FindProductionReceiptBom, run over the waste lines; the last line whose
        /// item HMID equals hmid is kept.
        /// </summary>
        public static ServiceResponse<ProductionReceiptTrash> FindProductionReceiptTrash(ProductionReceipt receipt, int hmid)
        {
            ServiceResponse<ProductionReceiptTrash> response = new ServiceResponse<ProductionReceiptTrash>();
            try
            {
                ProductionReceiptTrash foundElement = null;
                foreach (var bom in receipt.ProductionReceiptTrashes)
                {
                    if (bom.Item.HMID == hmid)
                    {
                        foundElement = bom;
                    }
                }

                if (foundElement == null)
                {
                    response.IsSuccess = false;
                    response.Message += $"Nie znaleziono poszukiwanego odpadu na karcie.\r\n";
                    return response;
                }
                response.Data = foundElement;
                return response;
            }
            catch (Exception ex)
            {
                response.IsSuccess = false;
                response.Message += $"Wystąpił nieoczekiwany wyjątek podczas próby znalezienia odpadu na karcie:\r\n" + ex.Message + "\r\n";
                return response;
            }
        }

        /// <summary>
        /// Same scan, run over the cost lines and matching on the cost's ID instead of an item
        /// HMID; the last match is kept.
        /// </summary>
        public static ServiceResponse<ProductionReceiptCost> FindProductionReceiptCost(ProductionReceipt receipt, int id)
        {
            ServiceResponse<ProductionReceiptCost> response = new ServiceResponse<ProductionReceiptCost>();
            try
            {
                ProductionReceiptCost foundElement = null;
                foreach (var bom in receipt.ProductionReceiptCosts)
                {
                    if (bom.Cost.ID == id)
                    {
                        foundElement = bom;
                    }
                }

                if (foundElement == null)
                {
                    response.IsSuccess = false;
                    response.Message += $"Nie znaleziono poszukiwanego kosztu na karcie.\r\n";
                    return response;
                }
                response.Data = foundElement;
                return response;
            }
            catch (Exception ex)
            {
                response.IsSuccess = false;
                response.Message += $"Wystąpił nieoczekiwany wyjątek podczas próby znalezienia kosztu:\r\n" + ex.Message + "\r\n";
                return response;
            }
        }

        /// <summary>
        /// Undoes the committed steps of one card's replacement. It deletes the new line if one was
        /// made, deletes the clone and commits that, then reloads the original card by ID from
        /// unitOfWork. It puts back the code, original code and status captured by
        /// PrepareRecipeToReplace, clears Archive, and saves and commits. Any exception is reported
        /// in the response rather than thrown, so ReplaceRecipe can carry on with the next card.
        /// </summary>
        private static ServiceResponse<bool> RollbackChanges(ProductionReceipt oldReceipt, ProductionReceipt newReceipt, object newItem, ReceiptIndexToReplaceType? receiptIndexToReplaceType, UnitOfWork unitOfWork, string oldCode, string originalCode, ReceiptStatus oldStatus)
        {
            ServiceResponse<bool> response = new ServiceResponse<bool>();
            try
            {
                if(newItem != null)
                {
                    // newItem arrives as object and is cast using the same type value
                    // ReplaceRecipeElement used to create it, so a BOM type must come with a
                    // ProductionReceiptBOM, and so on. A null or unmatched type deletes nothing.
                    switch (receiptIndexToReplaceType)
                    {
                        case ReceiptIndexToReplaceType.BOM:
                            ((ProductionReceiptBOM)newItem).Delete();
                            break;
                        case ReceiptIndexToReplaceType.Koszt:
                            ((ProductionReceiptCost)newItem).Delete();
                            break;
                        case ReceiptIndexToReplaceType.Odpad:
                            ((ProductionReceiptTrash)newItem).Delete();
                            break;
                    }
                }

                // The clone was already committed by CloneAndPrepareNewRecipe, so deleting it
                // needs its own save and commit.
                if(newReceipt != null)
                {
                    newReceipt.Delete();
                    newReceipt.Save();
                    newReceipt.Session.CommitTransaction();
                }

                // The original is fetched again through unitOfWork by its ID, not used through
                // oldReceipt, so the restored values land on the object this unit of work tracks.
                ProductionReceipt refreshReceipt = (ProductionReceipt)unitOfWork.GetObjectByKey(typeof(ProductionReceipt), oldReceipt.ID);
                if (refreshReceipt != null)
                {
                    // oldCode and originalCode are the values read before PrepareRecipeToReplace
                    // renamed the card; restoring both returns the code and OrginalCode to what
                    // they were. Archive is set back to false because Prepare had set it to true.
                    refreshReceipt.ReceiptCode = oldCode;
                    refreshReceipt.OrginalCode = originalCode;
                    refreshReceipt.Status = oldStatus;
                    refreshReceipt.Archive = false;
                }
                refreshReceipt.Save();
                refreshReceipt.Session.CommitTransaction();
                return response;
            }
            catch (Exception ex)
            {
                response.IsSuccess = false;
                response.Message += $"Wystąpił błąd przy próbie rollbacka dla karty {oldReceipt.ReceiptCode}:\r\n"
                    + ex.Message + "\r\n";
                return response;
            }
        }

        /// <summary>
        /// Frees the card's code for the clone. The card is renamed to its code plus the current
        /// date, marked Canceled and archived, and its old code is kept in OrginalCode; all of this
        /// is committed at once. The method returns the card together with the code, original code
        /// and status it had before, which ReplaceRecipe passes to RollbackChanges if a later step
        /// fails. Because the rename is committed first, CloneAndPrepareNewRecipe can give the new
        /// card the very code the old one had.
        /// </summary>
        public static ServiceResponse<(ProductionReceipt, string, string, ReceiptStatus)> PrepareRecipeToReplace(ProductionReceipt receipt, UnitOfWork unitOfWork)
        {
            ServiceResponse<(ProductionReceipt, string, string, ReceiptStatus)> response = new ServiceResponse<(ProductionReceipt, string, string, ReceiptStatus)>();

            // Captured before the loop changes anything, so the returned tuple holds the values
            // from before the rename.
            string oldCode = receipt.ReceiptCode;
            string originalCode = receipt.OrginalCode;
            ReceiptStatus oldStatus = receipt.Status;

            try
            {
                string newCode = string.Empty;
                int counter = 0;
                // Builds candidate codes until one is found that is not yet in the database. The
                // first pass (counter 0) cuts the code to 39 characters and appends "_" and the
                // short date. Later passes cut to 38 minus the number of digits in the counter,
                // and append the counter as well. With a ten-character short date, a 45-character
                // code gives 39+1+10 = 50 characters on the first pass, and 37+1+10+1+1 = 50 with
                // counter 1. This matches the 50-character limit checked in
                // ValidateIfReplaceOfTechnologyCardIsPossible.
                do
                {
                    string currentCode = receipt.ReceiptCode;
                    // ToShortDateString follows the current culture, so the date text and its
                    // length depend on the machine's settings.
                    string todayDate = DateTime.Now.Date.ToShortDateString();
                    if (counter != 0)
                    {
                        int maxLengthToCut = (38 - counter.ToString().Length);
                        if (currentCode.Length > maxLengthToCut)
                            currentCode = currentCode.Substring(0, maxLengthToCut);
                        // Trailing spaces left by the cut are removed, so the code never has a
                        // space before the underscore.
                        currentCode = currentCode.TrimEnd();
                        newCode = $"{currentCode}_{todayDate}_{counter}";
                    }
                    else
                    {
                        int maxLengthToCut = (39);
                        if (currentCode.Length > maxLengthToCut)
                            currentCode = currentCode.Substring(0, maxLengthToCut);
                        currentCode = currentCode.TrimEnd();
                        newCode = $"{currentCode}_{todayDate}";
                    }
                    // counter goes up after each candidate, so the second candidate carries _1,
                    // the third _2, and so on.
                    counter++;
                } while (new XPCollection<ProductionReceipt>(Globals.BISession.DBSystemSession, new BinaryOperator("ReceiptCode", newCode)).Count > 0);

                // All four changes are made on the card in memory first, and reach the database
                // only through the commit below, after validation.
                receipt.ReceiptCode = newCode;
                receipt.OrginalCode = oldCode;
                receipt.Status = ReceiptStatus.Canceled;
                receipt.Archive = true;

                // On failed validation, the transaction on the card's session is rolled back,
                // discarding the rename, and the response fails with Data left unset.
                if (!receipt.Validate())
                {
                    receipt.Session.RollbackTransaction();
                    response.IsSuccess = false;
                    response.Message += $"Niepoprawna walidacja karty po przygotowaniu do zamiany:\r\n"
                        + receipt.ValidationMessage + "\r\n";
                }

                // This is reached as success only when validation did not clear IsSuccess; the
                // rename is saved and committed here, before any clone exists.
                if (response.IsSuccess)
                {
                    receipt.Save();
                    receipt.Session.CommitTransaction();
                    response.Data = (receipt, oldCode, originalCode, oldStatus);
                }

                return response;

            }
            catch (Exception ex)
            {
                // An exception comes back as a failure with no tuple, so callers must check
                // IsSuccess before reading Data.
                response.IsSuccess = false;
                response.Message += $"Wystąpił nieoczekiwany błąd podczas edycji zamienianej karty:\r\n"
                    + ex.Message + "\r\n";
                return response;
            }
        }        

        /// <summary>
        /// Checks by exact match whether any card already uses newCode, querying
        /// MF.ProductionReceipt through the global connection; Data is true when at least one row
        /// comes back. A null code is sent as DBNull, which matches no row under SQL Server's
        /// default null comparison, so Data is then false.
        /// </summary>
        private static ServiceResponse<bool> IsRecipeCodeAlreadyExists(string newCode)
        {
            ServiceResponse<bool> response = new ServiceResponse<bool>();
            try
            {
                string query = @"select ReceiptCode from [MF].[ProductionReceipt] where ReceiptCode = @newCode";

                var dataAdapter = new SqlDataAdapter(query, Globals.BISession.DBConnection);
                dataAdapter.SelectCommand.Parameters.AddWithValue("@newCode", (object)newCode ?? DBNull.Value);
                var dataTable = new DataTable();
                dataAdapter.Fill(dataTable);
                if(dataTable.Rows.Count > 0)
                    response.Data = true;
                else
                    response.Data = false;
                return response;
            }
            catch (Exception ex)
            {
                response.IsSuccess = false;
                response.Message += $"Wystąpił nioczekiwany wyjątek podczas sprawdzania, czy karta z podanym nowym kodem nie widnieje już w bazie: \r\n"
                    + ex.Message + "\r\n";
                return response;
            }
        }

        /// <summary>
        /// Reports whether the card is locked by looking for rows in MF.ProductionSysDataLock with
        /// ObjectName 'ProductionReceipt' and KeyValue equal to the card ID. When a row exists,
        /// Data is true and the message names the holder as the workstation followed by the user in
        /// brackets, taken from the first row only. receiptCode is used only in that message. With
        /// no row, Data stays at its default and the message is unchanged.
        /// </summary>
        public static ServiceResponse<bool> IsRecipeBlocked(int receiptID, string receiptCode)
        {
            ServiceResponse<bool> response = new ServiceResponse<bool>();
            try
            {
                // The int ID is written into the query text in its decimal form and compared with
                // KeyValue as a string.
                string query = $@"select (WorkstationID + '[' + UserID + ']') as  WorkstationID from [MF].[ProductionSysDataLock] where ObjectName = 'ProductionReceipt' and  KeyValue = '{receiptID.ToString()}'";

                var dataAdapter = new SqlDataAdapter(query, Globals.BISession.DBConnection);
                var dataTable = new DataTable();
                dataAdapter.Fill(dataTable);
                if(dataTable.Rows.Count > 0)
                {
                    response.Data = true;
                    response.Message += $"Karta: {receiptCode} jest zablokowana przez : {dataTable.Rows[0]["WorkstationID"].ToString()}" + "\r\n";
                }
                return response;
            }
            catch (Exception ex)
            {
                response.IsSuccess = false;
                response.Message += $"Wystąpił nieoczekiwany błąd podczas sprawdzania czy karta jest zablokowana / w edycji:\r\n"
                    + ex.Message + "\r\n";
                return response;
            }
        }
        /// <summary>
        /// Checks whether the card already has a line holding the new element in the chosen
        /// section, comparing item HMIDs for BOM and waste and cost IDs for costs. A match counts
        /// only when the new element differs from the old one, because otherwise the old line
        /// itself would match. That case is asked about separately through
        /// IsNewElementTheSameAsOldElement. Each matching line appends the message again, and a
        /// null type leaves Data false.
        /// </summary>
        private static ServiceResponse<bool> IsRecipeAlreadyContainingNewElement(ReceiptIndexToReplaceType? receiptIndexToReplaceType, ProductionReceipt receipt, object elementReplacing_New, object elementToReplace_Old)
        {
            ServiceResponse<bool> response = new ServiceResponse<bool>();
            try
            {
                switch(receiptIndexToReplaceType)
                {
                    case ReceiptIndexToReplaceType.BOM:
                        foreach (var bom in receipt.ProductionReceiptBOMs)
                        {
                            // The elements are cast according to the section type, so an element
                            // of the other kind throws an InvalidCastException, which the catch
                            // turns into a failure. A null element casts to null, and the ?.
                            // operators then compare against null.
                            if (bom?.Item.HMID == ((ProductionInventoryItem)elementReplacing_New)?.HMID
                                && ((ProductionInventoryItem)elementToReplace_Old)?.HMID != ((ProductionInventoryItem)elementReplacing_New)?.HMID)
                            {
                                response.Data = true;
                                response.Message += "Podany nowy indeks już istnieje w pozycji BOM.\r\n";
                            }
                        }
                        break;
                    case ReceiptIndexToReplaceType.Koszt:
                        foreach (var bom in receipt.ProductionReceiptCosts)
                        {
                            if (bom?.Cost.ID == ((ProductionCosts)elementReplacing_New)?.ID
                                && ((ProductionCosts)elementToReplace_Old)?.ID != ((ProductionCosts)elementReplacing_New)?.ID)
                            {
                                response.Data = true;
                                response.Message += "Podany nowy indeks już istnieje w pozycji Koszt.\r\n";
                            }
                        }
                        break;
                    case ReceiptIndexToReplaceType.Odpad:
                        foreach (var bom in receipt.ProductionReceiptTrashes)
                        {
                            if (bom?.Item.HMID == ((ProductionInventoryItem)elementReplacing_New)?.HMID
                                && ((ProductionInventoryItem)elementToReplace_Old)?.HMID != ((ProductionInventoryItem)elementReplacing_New)?.HMID)
                            {
                                response.Data = true;
                                response.Message += "Podany nowy indeks już istnieje w pozycji Odpad.\r\n";
                            }
                        }
                        break;
                }
                return response;
            }
            catch (Exception ex)
            {
                response.IsSuccess = false;
                response.Message += $"Wystąpił nieoczekiwany wyjątek podczas sprawdzania czy karta już zawiera nowy element w sekcji BOM/Odpad/Koszt: \r\n"
                    + ex.Message + "\r\n";
                return response;
            }
        }
        /// <summary>
        /// Tells ReplaceRecipe whether the replacement would swap an element for itself, comparing
        /// cost IDs for costs and item HMIDs for BOM and waste. When both elements are null, the
        /// comparison of two nulls is also true. The message is phrased as the question shown in
        /// the Yes/No dialog.
        /// </summary>
        private static ServiceResponse<bool> IsNewElementTheSameAsOldElement(ReceiptIndexToReplaceType? receiptIndexToReplaceType, object elementReplacing_New, object elementToReplace_Old)
        {
            ServiceResponse<bool> response = new ServiceResponse<bool>();
            try
            {
                switch (receiptIndexToReplaceType)
                {
                    case ReceiptIndexToReplaceType.Koszt:
                        if (((ProductionCosts)elementToReplace_Old)?.ID == ((ProductionCosts)elementReplacing_New)?.ID)
                        {
                            response.Data = true;
                            response.Message += "Uwaga wymiana na ten sam indeks!\r\nCzy kontynuować?\r\n";
                        }
                        break;
                    case ReceiptIndexToReplaceType.BOM:
                    case ReceiptIndexToReplaceType.Odpad:
                        if (((ProductionInventoryItem)elementToReplace_Old)?.HMID == ((ProductionInventoryItem)elementReplacing_New)?.HMID)
                        {
                            response.Data = true;
                            response.Message += "Uwaga wymiana na ten sam indeks!\r\nCzy kontynuować?\r\n";
                        }
                        break;
                }
                return response;
            }
            catch (Exception ex)
            {
                response.IsSuccess = false;
                response.Message += $"Wystąpił nieoczekiwany wyjątek podczas sprawdzania czy podany nowy element jest taki sam jak zamieniany: \r\n"
                    + ex.Message + "\r\n";
                return response;
            }
        }


        /// <summary>
        /// Rounds the value to 28 decimal places and returns true only when the rounding moved it
        /// by more than epsilon.
        /// </summary>
        private static bool HasMoreThan28DecimalPlaces(decimal number)
        {
            decimal roundedNumber = Math.Round(number, 28);
            // epsilon is 1 divided by 10^28 (a 1 followed by 28 zeros), i.e.
            // 0.0000000000000000000000000001, the smallest step a decimal can hold.
            decimal epsilon = 1m / 1_0000_0000_0000_0000_0000_0000_0000m;
            return Math.Abs(number - roundedNumber) > epsilon;
        }

        /// <summary>
        /// Checks one card before anything is changed, and collects every problem into one message
        /// instead of stopping at the first. The new code must be non-blank and at most 50
        /// characters, the new quantity must be above zero, the card must not be locked, and the
        /// original card must not already hold the new element. The lock is checked for
        /// newRecipeData.ReceiptID, while the message shows receipt.ReceiptCode.
        /// </summary>
        public static ServiceResponse<bool> ValidateIfReplaceOfTechnologyCardIsPossible(object elementToReplace_Old, object elementReplacing_New, ReceiptIndexToReplaceType? elementToReplaceType, ProductionReceiptToReplaceDetails newRecipeData, ProductionReceipt receipt)
        {
            ServiceResponse<bool> response = new ServiceResponse<bool>();
            try
            {
                string newCode = newRecipeData.Code;
                // The quantity is turned into text and parsed back with NumberStyles.Float. Both
                // steps use the current culture, so 1.5 printed as "1,5" in a comma-decimal
                // culture parses back to 1.5.
                string newQty = newRecipeData.IloscIndeksuNowego.ToString();
                if (newCode == null || string.IsNullOrWhiteSpace(newCode))
                {
                    response.IsSuccess = false;
                    response.Message += "Nowy kod nie może być pusty.\r\n";
                }
                // newQty comes from a number's ToString, so the parsed value decides this check; 0
                // and -2 both fail it.
                if (newQty == null || string.IsNullOrWhiteSpace(newQty) || decimal.Parse(newQty, System.Globalization.NumberStyles.Float) <= 0)
                {
                    response.IsSuccess = false;
                    response.Message += $"Podana wartość dla ilości nowego indeksu jest nieprawidłowa.\r\n";
                }

                if (newRecipeData.Code.Length > 50)
                {
                    response.IsSuccess = false;
                    response.Message += $"Błędny kod maksymalna długość kodu to 50 znaków.\r\n";
                }

                // A failed lock lookup blocks the card just as a found lock does.
                var isBlocked = IsRecipeBlocked(newRecipeData.ReceiptID, receipt.ReceiptCode);
                if (!isBlocked.IsSuccess || isBlocked.Data == true)
                {
                    response.IsSuccess = false;
                    response.Message += isBlocked.Message;
                }

                // Runs against the original card before it is cloned, so the clone inherits
                // exactly the lines checked here.
                var isRecipeAlreadyContainingNewElement = IsRecipeAlreadyContainingNewElement(elementToReplaceType, receipt, elementReplacing_New, elementToReplace_Old);
                if (!isRecipeAlreadyContainingNewElement.IsSuccess || isRecipeAlreadyContainingNewElement.Data == true)
                {
                    response.IsSuccess = false;
                    response.Message += isRecipeAlreadyContainingNewElement.Message;
                }
                return response;
            }
            catch (Exception ex)
            {
                response.IsSuccess = false;
                response.Message += $"Podczas walidacji wystąpił nieoczekiwany błąd:\r\n"
                        + ex.Message + "\r\n";
                return response;
            }
        }

        /// <summary>
        /// Replaces the element on every card listed in newRecipesData, one card at a time. Each
        /// card that passes its checks is renamed and archived, then cloned under its new code, has
        /// its line swapped on the clone, and the clone is validated and committed. Cards are
        /// handled independently: a failure on one appends to the message, clears IsSuccess for the
        /// whole call, rolls that card back, and moves on to the next. The outcome is read from
        /// IsSuccess and the accumulated Message; Data is not set here.
        /// </summary>
        public static ServiceResponse<ProductionReceipt> ReplaceRecipe(object elementToReplace_Old, 
                                                                       object elementReplacing_New, 
                                                                       ReceiptIndexToReplaceType? elementToReplaceType,                                                                        
                                                                       UnitOfWork unitOfWork,
                                                                       List<ProductionReceiptToReplaceDetails> newRecipesData,
                                                                       bool isNewRecipeDefault,
                                                                       ProductionReceipt newElementRecipe,
                                                                       IReceiptBulkIndexReplacementScript Script)
        {
            ServiceResponse<ProductionReceipt> response = new ServiceResponse<ProductionReceipt>();
            // Declared outside the loop so that the per-card catch can pass them to
            // RollbackChanges.
            ProductionReceipt clonedRecipe = null;
            object newReplacedElement = null;

            try
            {
                // An empty list fails before any dialog is shown or any database work is done.
                if (newRecipesData.Count() <= 0)
                {
                    response.IsSuccess = false;
                    response.Message += $"Nie wybrano żadnej pozycji karty technologicznej do zamiany!.\r\n";
                    return response;
                }

                // The same-element check runs once for the whole batch, before any card is
                // touched.
                var isNewAndOldElementSame = IsNewElementTheSameAsOldElement(elementToReplaceType, elementReplacing_New, elementToReplace_Old);
                if (!isNewAndOldElementSame.IsSuccess)
                {
                    response.IsSuccess = false;
                    response.Message += isNewAndOldElementSame;
                    return response;
                }
                // A swap to the same element goes ahead only after the user confirms in a Yes/No
                // warning; No stops the whole batch with nothing changed.
                if(isNewAndOldElementSame.Data)
                {
                    DialogResult dialogResult = XtraMessageBox.Show(isNewAndOldElementSame.Message, "Ostrzeżenie", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                    if(dialogResult == DialogResult.No)
                    {
                        response.IsSuccess = false;
                        response.Message += "Przerwano zamiany elementów na kartach.\r\n";
                        return response;
                    }                    
                }

                // Cards are processed in list order, and they share only the unitOfWork and the
                // response message.
                foreach (ProductionReceiptToReplaceDetails newRecipeData in newRecipesData)
                {
                    // Each card is loaded by ID through unitOfWork, and a header naming it is
                    // added to the message so the per-card lines that follow can be told apart.
                    ProductionReceipt receipt = (ProductionReceipt)unitOfWork.GetObjectByKey(typeof(ProductionReceipt), newRecipeData.ReceiptID);
                    
                    response.Message += $"\r\nZamiana dla karty {receipt.ReceiptCode}:\r\n";

                    try
                    {
                        // The script can skip a card by returning false from
                        // BeforeIndexReplacement. An exception from it shows an error box and also
                        // skips the card. In neither case is IsSuccess cleared.
                        if (Script != null && !Script.BeforeIndexReplacement(newRecipeData))
                        {
                            response.Message += $"Zamiana indeksu przerwana z poziomu scriptingu.";
                            continue;
                        }
                    }
                    catch(Exception ex)
                    {
                        XtraMessageBox.Show($"Błąd podczas wykonywania skryptu: \r\n\r\n{ex.Message}", "Błąd skryptu", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        continue;
                    }

                    // A validation failure skips the card before anything is written, so no
                    // rollback is needed here.
                    var recipeValidationResult = ValidateIfReplaceOfTechnologyCardIsPossible(elementToReplace_Old, elementReplacing_New, elementToReplaceType, newRecipeData, receipt);
                    if (!recipeValidationResult.IsSuccess)
                    {
                        response.IsSuccess = false;
                        response.Message += recipeValidationResult.Message;
                        continue;
                    }
                    
                    var newCode = newRecipeData.Code;                    
                    // From here on the original card has been renamed and committed, so each
                    // failure path below calls RollbackChanges with the saved code, original code
                    // and status to undo it.
                    ServiceResponse<(ProductionReceipt, string, string, ReceiptStatus)> preparedRecipe = PrepareRecipeToReplace(receipt, unitOfWork);
                    try
                    {
                        if (!preparedRecipe.IsSuccess)
                        {
                            response.IsSuccess = false;
                            response.Message += preparedRecipe.Message;
                            continue;
                        }                        
                        // If cloning fails, clonedRecipeResponse.Data is null when the code was
                        // already taken or CloneTo threw. It holds the clone object when saving
                        // the clone threw, and in that case RollbackChanges deletes it.
                        ServiceResponse<ProductionReceipt> clonedRecipeResponse = CloneAndPrepareNewRecipe(newCode, receipt, unitOfWork);
                        if (!clonedRecipeResponse.IsSuccess)
                        {
                            var rollbackResult = RollbackChanges(preparedRecipe.Data.Item1, clonedRecipeResponse.Data, null, elementToReplaceType, unitOfWork, preparedRecipe.Data.Item2, preparedRecipe.Data.Item3, preparedRecipe.Data.Item4);
                            if (!rollbackResult.IsSuccess)
                            {
                                response.Message += $"Próba rollback'u zakończona niepowodzeniem:\r\n"
                                        + rollbackResult.Message;
                            }
                            response.IsSuccess = false;
                            response.Message += clonedRecipeResponse.Message;
                            continue;
                        }
                        clonedRecipe = clonedRecipeResponse.Data;
                        // The new quantity is passed as a double and the card's Magazyn value as
                        // the site ID; ReplaceRecipeElement returns the clone together with the
                        // new line it created.
                        ServiceResponse<(ProductionReceipt, object)> replaceResponse = ReplaceRecipeElement(clonedRecipe, elementToReplace_Old, elementReplacing_New, elementToReplaceType, unitOfWork, (double)newRecipeData.IloscIndeksuNowego, newRecipeData.Magazyn, newElementRecipe);
                        if (!replaceResponse.IsSuccess)
                        {                            
                            // The clone is already committed and must be deleted again; the new
                            // line is handed over as well, in case the swap got that far.
                            var rollbackResult = RollbackChanges(preparedRecipe.Data.Item1, clonedRecipeResponse.Data, replaceResponse.Data.Item2, elementToReplaceType, unitOfWork, preparedRecipe.Data.Item2, preparedRecipe.Data.Item3, preparedRecipe.Data.Item4);
                            if (!rollbackResult.IsSuccess)
                            {
                                response.Message += $"Próba rollback'u zakończona niepowodzeniem:\r\n"
                                        + rollbackResult.Message;
                            }
                            response.IsSuccess = false;
                            response.Message += replaceResponse.Message;
                            continue;
                        }
                        // Kept so that the catch below can delete the new line if a later step
                        // throws.
                        newReplacedElement = replaceResponse.Data.Item2;
                        // The clone is validated only after the swap, so rules that depend on the
                        // new line are checked before it is committed.
                        if (replaceResponse.Data.Item1.Validate())
                        {
                            // Save and commit happen only after validation has passed.
                            replaceResponse.Data.Item1.Save();
                            replaceResponse.Data.Item1.Session.CommitTransaction();
                            response.Message += $"Z powodzeniem zamieniono indeks.\r\n";
                            // After the commit, every BOM line on any card that names the old card
                            // as default card for this product is pointed at the new card. For
                            // example, lines with DefaultReceipt 120 (the old ID) and ItemID equal
                            // to the product's HMID get the new ID. A failure here only adds a
                            // note; the replacement itself stays, and IsSuccess is not cleared.
                            ServiceResponse<bool> setAsDefaultResult = SetNewRecipeAsDefaultForItsItemInEveryRecipeBomLine(replaceResponse.Data.Item1.ID, replaceResponse.Data.Item1.Item.HMID, preparedRecipe.Data.Item1.ID, unitOfWork);
                            if(!setAsDefaultResult.IsSuccess)
                            {
                                response.Message += $"Karta została zamieniona lecz: " + setAsDefaultResult.Message;
                            }
                            
                            // Only when the caller asks for it, the product's own default card in
                            // MF.ProductionItemAttributes is switched to the new card as well; a
                            // failure here again only adds a note.
                            if(isNewRecipeDefault)
                            {
                                ServiceResponse<bool> setAsDefaultForHeaderResult = SetNewRecipeAsDefaultForItsItem(replaceResponse.Data.Item1.ID, replaceResponse.Data.Item1.Item.HMID, unitOfWork);
                                if (!setAsDefaultForHeaderResult.IsSuccess)
                                {
                                    response.Message += $"Karta została zamieniona lecz: " + setAsDefaultForHeaderResult.Message;
                                }
                            }
                            try
                            {
                                // The after-hook runs only for cards that were committed; an
                                // exception from it shows an error box but does not undo the
                                // replacement.
                                Script?.AfterSuccessfulIndexReplacement(newRecipeData);
                            }
                            catch(Exception ex)
                            {
                                XtraMessageBox.Show($"Błąd podczas wykonywania skryptu: \r\n\r\n{ex.Message}", "Błąd skryptu", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                continue;
                            }
                        }
                        else
                        {
                            // The clone failed validation after the swap, so the committed clone
                            // and the rename are undone, and the clone's validation message is
                            // kept in the response.
                            response.IsSuccess = false;
                            response.Message += $"Karta " + replaceResponse.Data.Item1.ReceiptCode + " po zamianie indeksu nie przeszła walidacji:\r\n";
                            response.Message += replaceResponse.Data.Item1.ValidationMessage + "\r\n";
                            var rollbackResult = RollbackChanges(preparedRecipe.Data.Item1, clonedRecipe, replaceResponse.Data.Item2, elementToReplaceType, unitOfWork, preparedRecipe.Data.Item2, preparedRecipe.Data.Item3, preparedRecipe.Data.Item4);
                            if (!rollbackResult.IsSuccess)
                            {
                                response.Message += $"Próba rollback'u zakończona niepowodzeniem:\r\n"
                                        + rollbackResult.Message;
                            }
                            response.IsSuccess = false;
                            response.Message += replaceResponse.Message;
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any exception in the card's steps after preparation ends up here and
                        // triggers RollbackChanges with the clone and new-line variables as they
                        // stand.
                        var rollbackResult = RollbackChanges(preparedRecipe.Data.Item1, clonedRecipe, newReplacedElement, elementToReplaceType, unitOfWork, preparedRecipe.Data.Item2, preparedRecipe.Data.Item3, preparedRecipe.Data.Item4);
                        if (!rollbackResult.IsSuccess)
                        {
                            response.Message += $"Próba rollback'u zakończona niepowodzeniem:\r\n"
                                    + rollbackResult.Message;
                        }
                        response.IsSuccess = false;
                        response.Message += $"Podczas zamiany karty technologicznej wystąpił nieoczekiwany błąd:\r\n"
                                + ex.Message + "\r\n";
                    }
                }
                // Drops whatever unitOfWork still holds uncommitted; commits made along the way
                // for finished or rolled-back cards stay in the database.
                unitOfWork.DropChanges();
                return response;
            }
            catch (Exception ex)
            {
                // The outer catch also discards pending changes before reporting.
                unitOfWork.DropChanges();
                response.IsSuccess = false;
                response.Message += $"Podczas zamiany karty technologicznej wystąpił nieoczekiwany błąd:\r\n"
                                + ex.Message + "\r\n";
                return response;
            }
        }

        /// <summary>
        /// Lists the non-archived cards whose product is itemID, returning their ID, their code as
        /// Kod and their name as Nazwa. Unlike GetProductionReceiptsSql, the department filter here
        /// applies to every user, admins included. An empty list again becomes "-1", which leaves
        /// cards with no department plus any in department -1.
        /// </summary>
        public static ServiceResponse<DataTable> GetAllRecipesForItem(int itemID, SqlConnection uiSessionDbConnection, List<int> userDepartmentList)
        {
            ServiceResponse<DataTable> response = new ServiceResponse<DataTable>();

            string userDepartmentListString = string.Empty;
            if (userDepartmentList != null && userDepartmentList.Count > 0)
            {
                foreach (var departmentId in userDepartmentList)
                {
                    userDepartmentListString += $"{departmentId.ToString()}, ";
                }
                userDepartmentListString = userDepartmentListString.Remove(userDepartmentListString.Length - 2, 2);
            }
            else
            {
                userDepartmentListString = "-1";
            }

            try
            {
                // itemID and the department list are written into the query text; itemID is an
                // int, so it always forms a number.
                string query = $@"SELECT ID, ReceiptCode AS Kod, ReceiptName AS Nazwa FROM MF.ProductionReceipt 
                                  WHERE ItemID = {itemID} and Archive = 0 and (DepartmentID in ( {userDepartmentListString} ) or DepartmentID is null)";
                var dataAdapter = new SqlDataAdapter(query, uiSessionDbConnection);
                var dataTable = new DataTable();
                dataAdapter.Fill(dataTable);
                response.Data = dataTable;
                return response;
            }
            catch (Exception ex)
            {
                response.IsSuccess = false;
                response.Message += "Wystąpił nieoczekiwany wyjątek podczas próby pobrania listy kart technologicznych dla nowego elementu BOM:\r\n" + ex.Message + "\r\n";
                return response;
            }
        }

        /// <summary>
        /// Uses a direct SQL UPDATE on the unit of work's connection to rewrite every BOM line for
        /// itemId that names oldRecipeId as its default card, so that it names newRecipeId instead.
        /// Matching no line still counts as success.
        /// </summary>
        private static ServiceResponse<bool> SetNewRecipeAsDefaultForItsItemInEveryRecipeBomLine(int newRecipeId, int itemId, int oldRecipeId, UnitOfWork uow)
        {
            ServiceResponse<bool> response = new ServiceResponse<bool>();
            try
            {
                string query = $@"  UPDATE MF.ProductionReceiptBOM 
                                    SET DefaultReceipt = {newRecipeId}
                                    WHERE ItemID = {itemId} and DefaultReceipt = {oldRecipeId}";
                // uow.Connection is cast to SqlConnection, so this works only on a SQL Server data
                // layer, and the command needs that connection to be open.
                SqlCommand command = new SqlCommand(query, (SqlConnection)uow.Connection);
                command.ExecuteNonQuery();
                return response;
            }
            catch (Exception ex)
            {
                response.IsSuccess = false;
                response.Message += "Wystąpił nieoczekiwany wyjątek podczas próby ustawienia nowej karty jako domyślnej w pozycjach BOM na istniejących kartach:\r\n" + ex.Message + "\r\n";
                return response;
            }
        }

        /// <summary>
        /// Sets newRecipeId as the default card in the product's MF.ProductionItemAttributes row,
        /// found by HMID. If no row matches, nothing changes and the call still counts as success.
        /// </summary>
        private static ServiceResponse<bool> SetNewRecipeAsDefaultForItsItem(int newRecipeId, int itemId, UnitOfWork uow)
        {
            ServiceResponse<bool> response = new ServiceResponse<bool>();
            try
            {
                string query = $@"  UPDATE MF.ProductionItemAttributes 
                                    SET DefaultReceipt = {newRecipeId}
                                    WHERE HMID = {itemId}";
                SqlCommand command = new SqlCommand(query, (SqlConnection)uow.Connection);
                command.ExecuteNonQuery();
                return response;
            }
            catch (Exception ex)
            {
                response.IsSuccess = false;
                response.Message += "Wystąpił nieoczekiwany wyjątek podczas próby ustawienia nowej karty jako domyślnej dla wyrobu:\r\n" + ex.Message + "\r\n";
                return response;
            }
        }

        /// <summary>
        /// Swaps the old element's line on the cloned card for a new line built in unitOfWork from
        /// the new element. The new line copies its unit and price from the element, takes its
        /// quantity from iloscElementuNowego, and takes LP from the old line, so it keeps the old
        /// line's position. The old line is removed from the collection and deleted. The card and
        /// the new line are returned so that ReplaceRecipe can validate, commit or roll back; a
        /// type with no case fails.
        /// </summary>
        private static ServiceResponse<(ProductionReceipt, object)> ReplaceRecipeElement(ProductionReceipt clonedRecipe, object elementToReplace_Old, object elementReplacing_New, ReceiptIndexToReplaceType? elementToReplaceType, UnitOfWork unitOfWork, double iloscElementuNowego, int? siteID, ProductionReceipt newElementRecipe)
        {
            ServiceResponse<(ProductionReceipt, object)> response = new ServiceResponse<(ProductionReceipt, object)>();
            // Kept outside the try so the catch can delete whichever new line was created before
            // an exception, since a failed response does not return that line to the caller.
            ProductionReceiptBOM newBomLine = null;
            ProductionReceiptCost newCostLine = null;
            ProductionReceiptTrash newTrash = null;
            try
            {
                switch (elementToReplaceType)
                {
                    case ReceiptIndexToReplaceType.BOM:
                        // Takes the first BOM line with the old item's HMID, whereas
                        // FindProductionReceiptBom keeps the last; when each item appears on only
                        // one line, both give the same line.
                        var tempBom = clonedRecipe.ProductionReceiptBOMs.FirstOrDefault(x => x.Item.HMID == ((ProductionInventoryItem)elementToReplace_Old).HMID);
                        if (tempBom == null)
                        {
                            response.IsSuccess = false;
                            response.Message += "Nie znaleziono poszukiwanego BOMu" + ((ProductionInventoryItem)elementToReplace_Old).ItemCode + " na karcie.\r\n";
                            return response;
                        }
                        // siteID is the per-card Magazyn value; when it finds no site, the new
                        // line's source site is left unset here.
                        ProductionSites site = (ProductionSites)unitOfWork.GetObjectByKey(typeof(ProductionSites), siteID);
                        
                        ProductionReceiptBOM newBom = new ProductionReceiptBOM(unitOfWork);
                        newBomLine = newBom;
                        newBom.Item = (ProductionInventoryItem)elementReplacing_New;
                        newBom.ItemUoM = ((ProductionInventoryItem)elementReplacing_New).UoM;
                        newBom.ItemPrice = ((ProductionInventoryItem)elementReplacing_New).Price;
                        // The double quantity is cast back to decimal; a value outside decimal's
                        // range throws an OverflowException, which lands in the catch below.
                        newBom.ItemQTY = (decimal)iloscElementuNowego;
                        newBom.LP = tempBom.LP;
                        if (site != null)
                            newBom.SourceSite = site;
                        // A default card is set on the new BOM line only when the caller supplied
                        // one.
                        if (newElementRecipe != null)
                            newBom.DefaultReceipt = newElementRecipe;

                        // The new line is added after the old one is removed from the collection,
                        // and the old line is then deleted.
                        clonedRecipe.ProductionReceiptBOMs.Remove(tempBom);
                        clonedRecipe.ProductionReceiptBOMs.Add(newBom);
                        tempBom.Delete();
                        response.Data = (clonedRecipe, newBom);
                        return response;

                    case ReceiptIndexToReplaceType.Odpad:
                        // Waste works like BOM, except that the site from siteID becomes the
                        // line's destination site and no default card is set.
                        var tempTrash = clonedRecipe.ProductionReceiptTrashes.FirstOrDefault(x => x.Item.HMID == ((ProductionInventoryItem)elementToReplace_Old).HMID);
                        if (tempTrash == null)
                        {
                            response.IsSuccess = false;
                            response.Message += $"Nie znaleziono poszukiwanego odpadu" + ((ProductionInventoryItem)elementToReplace_Old).ItemCode + " na karcie.\r\n";
                            return response;
                        }
                        ProductionSites site1 = (ProductionSites)unitOfWork.GetObjectByKey(typeof(ProductionSites), siteID);

                        ProductionReceiptTrash newTrashLine = new ProductionReceiptTrash(unitOfWork);
                        newTrash = newTrashLine;
                        newTrashLine.Item = (ProductionInventoryItem)elementReplacing_New;
                        newTrashLine.ItemUoM = ((ProductionInventoryItem)elementReplacing_New).UoM;
                        newTrashLine.ItemPrice = ((ProductionInventoryItem)elementReplacing_New).Price;
                        newTrashLine.ItemQTY = (decimal)iloscElementuNowego;
                        newTrashLine.LP = tempTrash.LP;
                        if (site1 != null)
                            newTrashLine.DestSite = site1;

                        clonedRecipe.ProductionReceiptTrashes.Remove(tempTrash);
                        clonedRecipe.ProductionReceiptTrashes.Add(newTrashLine);
                        tempTrash.Delete();
                        response.Data = (clonedRecipe, newTrashLine);
                        return response;

                    case ReceiptIndexToReplaceType.Koszt:
                        // Cost lines are matched on the cost's ID, take UoM and UnitPrice from the
                        // ProductionCosts element, and get no site. The old cost line is deleted
                        // before it is removed from the collection, the reverse of the BOM and
                        // waste order.
                        var tempCost = clonedRecipe.ProductionReceiptCosts.FirstOrDefault(x => x.Cost.ID == ((ProductionCosts)elementToReplace_Old).ID);
                        if (tempCost == null)
                        {
                            response.IsSuccess = false;
                            response.Message += $"Nie znaleziono poszukiwanego kosztu" + ((ProductionCosts)elementToReplace_Old).ID + " na karcie.\r\n";
                            return response;
                        }

                        ProductionReceiptCost newReceiptCost = new ProductionReceiptCost(unitOfWork);
                        newCostLine = newReceiptCost;
                        newReceiptCost.Cost = (ProductionCosts)elementReplacing_New;
                        newReceiptCost.UoM = ((ProductionCosts)elementReplacing_New).UoM;
                        newReceiptCost.Price = ((ProductionCosts)elementReplacing_New).UnitPrice;
                        newReceiptCost.QTY = (decimal)iloscElementuNowego;
                        newReceiptCost.LP = tempCost.LP;

                        tempCost.Delete();
                        clonedRecipe.ProductionReceiptCosts.Remove(tempCost);
                        clonedRecipe.ProductionReceiptCosts.Add(newReceiptCost);
                        response.Data = (clonedRecipe, newReceiptCost);
                        return response;
                    // Reached for a null type, which has no case.
                    default:
                        response.IsSuccess = false;
                        response.Message += "Nieoczekiwany błąd, nie znaleziono operacji dla określonego typu przy zamianie elementu na karcie.\r\n";
                        return response;
                }
            }
            catch(Exception ex)
            {
                // Deletes the new line created before the exception, since the caller gets no
                // reference to it from a failed response.
                if(newBomLine != null)
                    newBomLine.Delete();
                if (newCostLine != null)
                    newCostLine.Delete();
                if (newTrash != null)
                    newTrash.Delete();

                response.IsSuccess = false;
                response.Message += $"Wystąpił nieoczekiwany wyjątek podczas próby zamiany elementu na karcie:\r\n" + ex.Message + "\r\n";
                return response;
            }
        }

        /// <summary>
        /// Copies sourceRecipe to a new card with newRecipeCode, refusing when a card with that
        /// code already exists in unitOfWork's data. The copy is made by Cloner.CloneTo and then
        /// given the new code, Archive false, revision 1, and the current time and user as creator.
        /// It is saved and committed right away.
        /// </summary>
        public static ServiceResponse<ProductionReceipt> CloneAndPrepareNewRecipe(string newRecipeCode, ProductionReceipt sourceRecipe, UnitOfWork unitOfWork)
        {
            ServiceResponse<ProductionReceipt> response = new ServiceResponse<ProductionReceipt>();
            try
            {
                // Because PrepareRecipeToReplace has already renamed and committed the source
                // card, its former code no longer blocks the new card here.
                ProductionReceipt elementWithNewCode = Receipt.GetReceiptByCode(unitOfWork, newRecipeCode);
                if (elementWithNewCode != null)
                {
                    response.IsSuccess = false;
                    response.Message += $"Nie można sklonować karty ponieważ istnieje już taka o wskazanej nowej nazwie.\r\n";
                    return response;
                }

                Cloner cloner = new Cloner();

                elementWithNewCode = (ProductionReceipt)cloner.CloneTo(sourceRecipe, typeof(ProductionReceipt));
                elementWithNewCode.ReceiptCode = newRecipeCode;
                elementWithNewCode.Archive = false;
                // Status is set to Working and then to Aproved; the later assignment wins, so the
                // clone is saved as approved.
                elementWithNewCode.Status = ReceiptStatus.Working;
                elementWithNewCode.Revision = 1;
                elementWithNewCode.CreateDate = DateTime.Now;
                elementWithNewCode.CreatedBy = Globals.BISession.UserInfo.CurrentUserData.UserCode;
                elementWithNewCode.Status = ReceiptStatus.Aproved;
                // Data is set before saving, so if Save or CommitTransaction throws, the caller
                // still gets the clone object and RollbackChanges can delete it.
                response.Data = elementWithNewCode;

                elementWithNewCode.Save();
                elementWithNewCode.Session.CommitTransaction();
                return response;
            }
            catch (Exception ex)
            {
                // An exception from CloneTo leaves Data unset, so nothing needs deleting in that
                // case.
                response.IsSuccess = false;
                response.Message += "Wystąpił nieoczekiwany błąd podczas klonowania karty:\r\n"
                    + ex.Message + "\r\n";
                return response;
            }

        }
    }
}

/*
 * Answers product questions by running stored procedures in the HM schema, with a short-lived
 * BaseDbContext opened and disposed in every call. Most methods pass named SqlParameters and run
 * the procedure through SqlQuery only to execute it. They then read the procedure's integer return
 * value from an output parameter and turn any nonzero code into true. ExchangeValue and ParentsSet
 * instead return the rows the procedure selects. The class keeps no state between calls, so its
 * methods can be called in any order.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Linq;
using Symfonia.Common.BLL.Defs.Taxes;
using PrilaDex.Common.SQL.DAL;
using PrilaDex.Handel.Dal;
using PrilaDex.Handel.Interfaces.Repositories;

namespace PrilaDex.Handel.Dal.Repositories
{
    public class ProductTradeDataRepository : IProductTradeDataRepository
    {
        public ProductTradeDataRepository(){}

        public bool IsProductUomReferencedInDocuments(int productId, string unit)
        {
            string sProductID = "@id";
            string sUnit = "@unit";
            string sProc = "HM.hm_TW_IsProductUnitUsedOnDk";

            using (BaseDbContext dbContext = new BaseDbContext())
            {
                // Output parameter bound to '@ReturnCode' in the exec text; it receives the
                // procedure's integer return value, not a column of a result set.
                SqlParameter returnCode = new SqlParameter
                {
                    ParameterName = "@ReturnCode",
                    SqlDbType = System.Data.SqlDbType.Int,
                    Direction = System.Data.ParameterDirection.Output
                };

                // SqlQuery is deferred, so ToList is what actually runs the procedure; the
                // selected rows are thrown away, and the output parameter holds its value only
                // after the reader has been consumed.
                dbContext.Database.SqlQuery<object>($"exec @ReturnCode = {sProc} {sProductID}, {sUnit}",
                    returnCode,
                    new SqlParameter(sProductID, productId),
                    new SqlParameter(sUnit, unit)).ToList();

                // Any nonzero return code counts as referenced: a code of 1 or 5 gives true, and 0
                // gives false.
                return int.Parse(returnCode.Value.ToString()) != 0 ? true : false;
            }
        }


        public bool IsProductReferencedInDocuments(int productId)
        {
            string sParam1 = "@id";
            string sProc = "HM.hm_TW_IsTowarUsedOnDk";

            using (BaseDbContext dbContext = new BaseDbContext())
            {
                SqlParameter returnCode = new SqlParameter
                {
                    ParameterName = "@ReturnCode",
                    SqlDbType = System.Data.SqlDbType.Int,
                    Direction = System.Data.ParameterDirection.Output
                };

                // Same pattern as the unit check, but only the product id is passed to the
                // procedure.
                dbContext.Database.SqlQuery<object>($"exec @ReturnCode = {sProc} {sParam1}",
                    returnCode,
                    new SqlParameter(sParam1, productId)).ToList();

                return int.Parse(returnCode.Value.ToString()) != 0 ? true : false;
            }
        }

        /// <summary>
        /// Both the barcode and the product id go to the procedure, which decides what counts as a
        /// conflicting use; this method only maps the return code to a bool.
        /// </summary>
        public bool IsProductBarCodeUsed(string productBarcode, int productId)
        {
            const string sBarcode = "@barcode";
            const string sTWid = "@twid";
            const string sProc = "HM.hm_TW_IsBarCodeUsed";

            using (BaseDbContext dbContext = new BaseDbContext())
            {
                SqlParameter returnCode = new SqlParameter
                {
                    ParameterName = "@ReturnCode",
                    SqlDbType = System.Data.SqlDbType.Int,
                    Direction = System.Data.ParameterDirection.Output
                };

                dbContext.Database.SqlQuery<object>($"exec @ReturnCode = {sProc} {sBarcode}, {sTWid}",
                    returnCode,
                    new SqlParameter(sBarcode, productBarcode),
                    new SqlParameter(sTWid, productId)).ToList();

                return int.Parse(returnCode.Value.ToString()) != 0 ? true : false;
            }
        }


        /// <summary>
        /// Returns the value in the first column of the first row the procedure selects, read as a
        /// double; when it selects no rows, FirstOrDefault gives 0.
        /// </summary>
        public double ExchangeValue(string currency, DateTime date, double exchange)
        {
            string sParam1 = "@currency";
            string sParam2 = "@date";
            string sParam3 = "@exchange";
            string sProc = "HM.hm_CN_ExchangeValue";

            using (BaseDbContext dbContext = new BaseDbContext())
            {
                SqlParameter returnCode = new SqlParameter
                {
                    ParameterName = "@ReturnCode",
                    SqlDbType = System.Data.SqlDbType.Int,
                    Direction = System.Data.ParameterDirection.Output
                };

                return dbContext.Database.SqlQuery<double>($"exec @ReturnCode = {sProc} {sParam1}, {sParam2}, {sParam3}",
                    returnCode,
                    new SqlParameter(sParam1, currency),
                    new SqlParameter(sParam2, date),
                    new SqlParameter(sParam3, exchange)).ToList().FirstOrDefault();

            }                                                                                                                                                                                      
        }

        /// <summary>
        /// The procedure's rows are mapped onto DbResult&lt;int, string&gt; by column name, and no
        /// rows give an empty list rather than null.
        /// </summary>
        public List<DbResult<int, string>> ParentsSet(int productId)
        {
            const string sParam1 = "@twid";
            const string sProc = "HM.hm_TW_ParentsSet";

            using (BaseDbContext dbContext = new BaseDbContext())
            {
                SqlParameter returnCode = new SqlParameter
                {
                    ParameterName = "@ReturnCode",
                    SqlDbType = System.Data.SqlDbType.Int,
                    Direction = System.Data.ParameterDirection.Output
                };

                // ToList runs inside the using block, so the rows are loaded before the context is
                // disposed.
                var results = dbContext.Database.SqlQuery<DbResult<int, string>>($"exec @ReturnCode = {sProc} {sParam1}",
                    returnCode,
                    new SqlParameter(sParam1, productId)).ToList();

                return results;
            }
        }

        /// <summary>
        /// The product id and the shortcut code are both sent to the procedure, and a nonzero
        /// return code is reported as a duplicate.
        /// </summary>
        public bool IsProductShortcutDuplicated(int productId, string productShortcut)
        {
            string sParam1 = "@id";
            string sParam2 = "@kod";
            string sProc = "HM.hm_CheckDuplicateTW_Shortcut";

            using (BaseDbContext dbContext = new BaseDbContext())
            {
                SqlParameter returnCode = new SqlParameter
                {
                    ParameterName = "@ReturnCode",
                    SqlDbType = System.Data.SqlDbType.Int,
                    Direction = System.Data.ParameterDirection.Output
                };

                dbContext.Database.SqlQuery<object>($"exec @ReturnCode = {sProc} {sParam1}, {sParam2}",
                    returnCode,
                    new SqlParameter(sParam1, productId),
                    new SqlParameter(sParam2, productShortcut)).ToList();

                return int.Parse(returnCode.Value.ToString()) != 0 ? true : false;
            }
        }
    }
}

/*
 * Reads warehouse and document data for the integration service. A direct SQL lookup decides
 * whether a warehouse code carries a flag bit. Late-bound objects from the shared _xFactory supply
 * a rounded position quantity and a goods item's unit of measure. The SQL check opens and disposes
 * its own connection on each call.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using PrilaDex.Manufacturing.Integration.Utils;

namespace PrilaDex.Manufacturing.Integration.Services
{
    public partial class IntegrationService : IIntegrationService
    {
        public bool CheckWarehouseActivity(string connectionString, string code)
        {
            // A null or empty code returns false without touching the database.
            if (string.IsNullOrEmpty(code))
                return false;

            List<SqlParameter> providerMMParams;
            providerMMParams = new List<SqlParameter>()
                       {
                           new SqlParameter(){ ParameterName="@Kod",Value=code}
                       };
            // isnull turns a missing row into 0, so an unknown code reads as flag 0 and yields
            // false instead of a null scalar.
            string query = @"select isnuLL((select top 1 flag from hm.KH where typ=105 and kod=@Kod),0)";
            using(SqlConnection con=new SqlConnection(connectionString))
            {
                using(SqlCommand com=new SqlCommand())
                {
                    if(con.State!=ConnectionState.Open)
                        con.Open();
                    com.Connection = con;
                    com.CommandText = query;
                    com.Parameters.AddRange(providerMMParams.ToArray());
                    var result=com.ExecuteScalar();

                    int flag;
                    // Any unparsable result gives false. For example, flag 130 gives 130 & 128 =
                    // 128, so true, while flag 127 gives false.
                    if (result != null && !string.IsNullOrEmpty(result.ToString()) &&int.TryParse(result.ToString(),out flag))
                    {
                        //bit 7 => towary produkcyjne
                        return (flag & 128) == 128;
                    }
                    else { return false; }
                }
            }

        }

        #region Synchronise
        /// <summary>
        /// Pobiera ilość pojedynczej pozycji dokumentu
        /// </summary>
        /// <param name="docId">ID obcej tabeli BDokumentMg</param>
        /// <param name="position">numer pozycji</param>
        public decimal GetPositionQTY(int docId, int position)
        {
            decimal iloscMin = 0m;
            dynamic doc = _xFactory.NewObject("BDokumentMg");
            int? loadResult = doc.Load(string.Format("id={0}", docId));
            // The quantity is read only when Load returns 0; otherwise the method returns 0.
            // Rounding keeps four decimals, so 2.123456 becomes 2.1235.
            if (loadResult == 0)
                iloscMin = Math.Round((decimal)doc.pozycje.item(position).ilosc, 4);
            return iloscMin;
        }
        #endregion

        /// <summary>
        /// Zwraca dostępną jednostkę miary dla konkretnej towarowej
        /// </summary>
        private string GetUoM(dynamic tw)
        {
            string jm = string.Empty;
            try
            {
                // A default of 2 picks jmDod1, a default of 3 picks jmDod2, and any other value
                // falls back to the base unit jm.
                if (tw.jmDomyslna == 2 || tw.jmDomyslna == 3)
                {
                    if (tw.jmDomyslna == 2)
                        jm = tw.jmDod1;
                    else
                        jm = tw.jmDod2;
                }
                else
                    jm = tw.jm;


            }
            catch
            {
                // Any failure while reading the late-bound properties is rethrown as a validation
                // error that names the goods' name and code.
                throw new ProductionValidationException(string.Format("Błąd podczas określania jednostki miary.\nNazwa towaru: {0}\nKod towaru: {1}", tw.nazwa, tw.kod));
            }
            return jm;
        }
    }

    
}

/*
 * Moves trade documents between the application and stored procedures in the HM schema of the
 * trade database. SaveJsonForRI picks a JSON converter procedure by document base type and hands
 * back its three output values. SaveDocumentFromXML stores an XML document in the buffer procedure
 * with the current user's id and a checksum made by CreateCRC, then publishes an add or update
 * notice through the injected subscription. Each call opens and disposes its own TradeDbContext,
 * so calls share only the injected services.
 */
using PrilaDex.App.Interfaces.BasUpdate;
using PrilaDex.Common.Interfaces;
using PrilaDex.Handel.Dal;
using PrilaDex.Handel.Interfaces.Repositories;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Users.Interfaces.Services;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.Data.Entity;
using TransactionScopeOption = System.Transactions.TransactionScopeOption;
using System.Transactions;
using System.Security.Cryptography;

namespace PrilaDex.Handel.Dal.Repositories
{
public class DocumentToXMLToSQLRepository : IDocumentToXMLToSQLRepository
{
    private readonly IBasUpdateSubscription basUpdate;
    private PrilaDex.Users.Interfaces.Services.ILoginService _loginService;
    private IShowMessage showMessage;
    public DocumentToXMLToSQLRepository(IBasUpdateSubscription basUpdate, ILoginService loginService, IShowMessage showMessage)
    {
        this.basUpdate = basUpdate;
        this.showMessage = showMessage;
        _loginService = loginService;
    }

    /// <summary>
    /// Returns the MD5 digest of the UTF-8 bytes of the text as 32 lowercase hex characters. The
    /// "x2" format writes two digits per byte, so a byte of value 10 becomes "0a" and 255 becomes
    /// "ff".
    /// </summary>
    public string CreateCRC(string xml)
    { 
            using (MD5 md5 = MD5.Create())
            {
                byte[] inputBytes = Encoding.UTF8.GetBytes(xml); // Kodowanie XML na bajty
                byte[] hashBytes = md5.ComputeHash(inputBytes); // Obliczanie skrótu
                // Konwersja hash'a na hex
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < hashBytes.Length; i++)
                {
                    sb.Append(hashBytes[i].ToString("x2"));
                }
                 return sb.ToString(); 
              }
    }

    public Object[] SaveJsonForRI(String json, DocumentBaseTypeEnum documentbasetypeenum)
    {
        using (TradeDbContext ctx = new TradeDbContext())
        {
              Object[] data =            new object[3];

            // Size -1 declares the output as NVARCHAR(MAX), so the converted document comes back
            // without a length cap.
            SqlParameter documentDataOUTparameter = new SqlParameter
            {
                ParameterName = "@documentDataOUT",
                SqlDbType = System.Data.SqlDbType.NVarChar,
                Size = -1,
                Direction = ParameterDirection.Output
            };

            // Declared as a 500-character ANSI string, so the procedure's text comes back cut to
            // at most 500 characters.
            SqlParameter outputParameter2 = new SqlParameter
            {
                ParameterName = "@stringOUT",
                DbType = System.Data.DbType.AnsiString,
                Size = 500,
                Direction = ParameterDirection.Output
            };

            SqlParameter statusOUTParameter = new SqlParameter
            {
                ParameterName = "@statusOUT",
                DbType = System.Data.DbType.Int32,
                Direction = ParameterDirection.Output
            };
            if (documentbasetypeenum == DocumentBaseTypeEnum.SaleDocument)
            {
                ctx.Database.ExecuteSqlCommand("exec HM.SaleJsonConverterPluginForRI @documentData, @documentDataOUT OUTPUT, @stringOUT OUTPUT, @statusOUT OUTPUT",
                    new SqlParameter("@documentData", json),
                    documentDataOUTparameter,
                    outputParameter2,
                    statusOUTParameter);
            }
            else if (documentbasetypeenum == DocumentBaseTypeEnum.ForeignOrderDocument)
            {
                ctx.Database.ExecuteSqlCommand("exec HM.ForeignOrderJsonConverterPluginForRI @documentData, @documentDataOUT OUTPUT, @stringOUT OUTPUT, @statusOUT OUTPUT",
                    new SqlParameter("@documentData", json),
                    documentDataOUTparameter,
                    outputParameter2,
                    statusOUTParameter);
            }
            else if (documentbasetypeenum == DocumentBaseTypeEnum.InventoryDocument)
            {
                ctx.Database.ExecuteSqlCommand("exec HM.InventoryJsonConverterPluginForRI @documentData, @documentDataOUT OUTPUT, @stringOUT OUTPUT, @statusOUT OUTPUT",
                    new SqlParameter("@documentData", json),
                    documentDataOUTparameter,
                    outputParameter2,
                    statusOUTParameter);
            }
            // Output parameter values are filled in only once ExecuteSqlCommand has returned, so
            // they are read after the branch.
            String outstring = documentDataOUTparameter.Value.ToString();

            String databaseXmlOut = outputParameter2.Value.ToString();
            int statusOut = Convert.ToInt32(statusOUTParameter.Value);

            
            // Callers read the slots by position, so this order (0 document, 1 text, 2 status)
            // must stay as it is.
            data[0] = outstring;
            data[1] = databaseXmlOut;
            data[2] = statusOut;
            return data;
        }
    }

    /// <summary>
    /// A null id stands for a new document and is sent as 0. The return value is the document id
    /// reported by the procedure.
    /// </summary>
    public int SaveDocumentFromXML(string xml, Nullable<int> id, DocumentBaseTypeEnum documentbasetypeenum, bool documentType)
    {
        using (TradeDbContext ctx = new TradeDbContext())
        {
            int currentUserId = _loginService.CurrentUser.Id;

            SqlParameter outputParameter = new SqlParameter
            {
                ParameterName = "@documentid",
                DbType = System.Data.DbType.Int32,
                Direction = ParameterDirection.Output
            };

            // The checksum is sent as the UTF-8 bytes of the 32-character hex string, not as the
            // 16 raw digest bytes.
            byte[] crc = Encoding.UTF8.GetBytes(CreateCRC(xml));
            // The same XML goes to both @documentData and @documentDataIn. The current user's id
            // is read before the call, so a user must be logged in.
            ctx.Database.ExecuteSqlCommand("exec HM.[SaveDocumentToBuffer] @documentBasetype, @id_doc,@documentData, @documentDataIn ,@documentType, @currentUser, @crc, @documentid OUT", 
                new SqlParameter("@documentBasetype", (int)documentbasetypeenum),
                new SqlParameter("@id_doc", id ?? 0),
                new SqlParameter("@documentData", xml),
                new SqlParameter("@documentDataIn", xml),
                new SqlParameter("@documentType", documentType),
                new SqlParameter("@currentUser", currentUserId),
                new SqlParameter("@crc", crc),
                outputParameter);

            int result = Convert.ToInt32(outputParameter.Value);

            // A returned id that differs from the id passed in counts as Add. For example, null
            // and 42 give Add, and 42 and 42 give Update.
            OperationType operation = (id != result) ? OperationType.Add : OperationType.Update;

            // Each base type publishes under its own short code, and any other base type publishes
            // nothing.
            switch (documentbasetypeenum)
            {
                case DocumentBaseTypeEnum.SaleDocument:
                    basUpdate.Publish("DK", result, operation);
                    break;
                case DocumentBaseTypeEnum.ForeignOrderDocument:
                    basUpdate.Publish("ZO", result, operation);
                    break;
                case DocumentBaseTypeEnum.InventoryDocument:
                    basUpdate.Publish("MG", result, operation);
                    break;
                
            }

            return result;
            
            
        }

    }
}
}

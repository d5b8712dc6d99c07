/*
 * Gives lookups on purchase documents stored in HM.DK and related database objects, and takes and
 * releases application locks on those documents. Most methods open a context from the factory, run
 * one parameterised raw SQL query or a LINQ query, and return its first value or the type's
 * default when no row matches. GetCorrectionFromBuff and GetDocumentSodGuidByDocumentId construct
 * TradeDbContext directly instead of using the factory. Locking goes through a LockContext
 * resolved from the caller's WorkingContext. The locks returned by GetPurchaseDocumentLock are the
 * ones ReleasePurchaseDocumentLocks knows how to release.
 */
using PrilaDex.Common.Application;
using PrilaDex.Handel.Dal.EFExtensions;
using PrilaDex.Handel.Dal.Entities;
using PrilaDex.Handel.Interfaces.DTO.DbLocks;
using PrilaDex.Handel.Interfaces.Enums.DbLocks;
using PrilaDex.Handel.Interfaces.Repositories.Purchases;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.BusinessLayer.Enums;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

namespace PrilaDex.Handel.Dal.Repositories
{
    public class PurchaseDocumentRepository : IPurchaseDocumentRepository
    {
        #region Private fields

        private readonly ITradeDbContextFactory tradeDbContextFactory;

        #endregion Private fields

        #region Constructor

        public PurchaseDocumentRepository(ITradeDbContextFactory tradeDbContextFactory)
        {
            this.tradeDbContextFactory = tradeDbContextFactory;
        }

        #endregion Constructor

        #region IPurchasingInvoiceRepository Members

        /// <summary>
        /// Sprawdz czy szezstwo o takim ForeignNumber jest juz przypisane do takiego kontrahenta w innym dokumencie
        /// </summary>
        /// <param name="contractorId">Id kontrahenta</param>
        /// <param name="docId">Id dokumentu obecnie edytowanego</param>
        /// <param name="foreignNumber">Numer szeregowy edytowanego dokumentu</param>
        /// <returns></returns>
        public bool IsTheSameForeignNumberForContractor(int contractorId, int docId, string foreignNumber)
        {
            // A null, empty or whitespace number returns false without touching the database, so
            // the null fallback in the parameters below never takes effect.
            if (string.IsNullOrWhiteSpace(foreignNumber)) //zabezpieczenie przed pustym ForeignNumber
                return false;

            // The id filter leaves out the document being edited, so it cannot match itself. Any
            // other row with the same contractor and kod_obcy makes the result true.
            var query = "SELECT id FROM hm.dk WHERE khid = @contractorId AND kod_obcy = @foreignNumber AND id != @docId";

            var parameters = new[] {
                new SqlParameter("@contractorId", contractorId),
                new SqlParameter("@foreignNumber", foreignNumber??string.Empty),
                new SqlParameter("@docId", docId)
            };
            using (var context = tradeDbContextFactory.Create())
            {
                return context.Database.SqlQuery<int>(query, parameters).Any();
            }
        }

        /// <summary>
        /// Only rows with typ 202 are considered. A missing row, a null subtyp, or a subtyp that is
        /// not a defined DocumentTypeEnum value (for example 999) all return the enum's zero value.
        /// </summary>
        public DocumentTypeEnum GetDocumentBaseTypeById(int id)
        {
            var sqlParameters = new[] {
                new SqlParameter("id", id),
                new SqlParameter("typ", 202)
            };
            using (var context = tradeDbContextFactory.Create())
            {
                var type = context.Database.SqlQuery<short?>("SELECT subtyp FROM HM.DK dk where id = @id and typ = @typ", sqlParameters).FirstOrDefault();
                return type == null || type.Value == null || !Enum.IsDefined(typeof(DocumentTypeEnum), type) ? (DocumentTypeEnum)0 : (DocumentTypeEnum)type;
            }
        }

        public string GetDocumentNumberById(int id)
        {
            var sqlParameters = new[] {
                new SqlParameter("id", id),
            };
            using (var context = tradeDbContextFactory.Create())
            {
                // Calls the table-valued function with 0 as its second argument and returns null
                // when it yields no row.
                return context.Database
                    .SqlQuery<string>("SELECT DocumentNumber FROM HM.ft_PurchaseDocument(@id, 0)", sqlParameters)
                    .FirstOrDefault();
            }
        }

        public int GetDocumentIdByGuidEarch(Guid guidEarch)
        {
            var sqlParameters = new[] {
                new SqlParameter("guidEarch", guidEarch),
                new SqlParameter("typ", 202)
            };
            using (var context = tradeDbContextFactory.Create())
            {
                // The result is an int, so FirstOrDefault returns 0 when no typ-202 row has this
                // guidEarch.
                return context.Database.SqlQuery<int>("SELECT id FROM HM.DK dk where guidEarch = @guidEarch and typ = @typ", sqlParameters)
                    .FirstOrDefault();
            }
        }

        /// <summary>
        /// Returns null when LockContext refuses the lock. On success it wraps the resource
        /// (Tables.ZK, documentId) and mode in a PurchaseDocumentLock, which
        /// ReleasePurchaseDocumentLocks needs later.
        /// </summary>
        public IAppLock GetPurchaseDocumentLock(WorkingContext workingContext, int documentId,
            LockModes lockMode = LockModes.Exclusive)
        {
            if (workingContext.Resolve(() => new LockContext())
                .CreateAppLock(Interfaces.Enums.Tables.ZK, documentId, lockMode))
            {
                return new PurchaseDocumentLock(documentId, 1, lockMode);
            }

            return null;
        }

        public void ReleasePurchaseDocumentLocks(WorkingContext workingContext, IEnumerable<IAppLock> appLocks)
        {
            var lockContext = workingContext.Resolve(() => new LockContext());
            foreach (var appLock in appLocks)
            {
                // Items that are not PurchaseDocumentLock are skipped without error. Each lock is
                // released with the resource type, id and mode it stored.
                if (appLock is PurchaseDocumentLock pl) lockContext.ReleaseAppLock(pl.ResourceType, pl.ResourceId, pl.LockMode);
            }
        }

        /// <summary>
        /// Sprawdza czy istnieje dokument o pól numeratora na którym wprowadzany jest dokument dokument ze zacznie poźniejszą datą
        /// </summary>
        /// <param name="issueDate"></param>
        /// <param name="documentNumerationShortcut"></param>
        /// <returns></returns>
        public bool ExistsDocumentWithLaterIssueDate(DateTime issueDate, string documentNumerationShortcut)
        {
            using (var context = tradeDbContextFactory.Create())
            {
                // Only documents with IsNotIssued equal to 0 and the same numeration shortcut are
                // checked. The comparison is strict, so a document one day later makes this true
                // and one on the same date does not.
                return context.Set<PurchaseDocument>().Any(x => x.IsNotIssued == 0 &&
                    x.NumerationShortcut ==  documentNumerationShortcut    &&
                    x.IssueDate != null &&
                    x.IssueDate  >  issueDate
                    );
            }

        }

        /// <summary>
        /// Sprawdza czy istnieje dokument w buforach dla którego korekta zbiorcza jest utworzona
        /// </summary>
        /// <param name="docId"></param>
        /// <returns></returns>
        public int GetCorrectionFromBuff(int docId)
        {
            using (var context = new TradeDbContext())
            {
                var ret = new SqlParameter("ret", System.Data.SqlDbType.Int)
                {
                    Direction = System.Data.ParameterDirection.Output
                };

                // The procedure's return value is captured into the output parameter through "exec
                // @ret =" and read after the command completes.
                context.Database.ExecuteSqlCommand("exec @ret = hm.hm_DkUtilsIsExistKorektyInBuforDk @docid",
                    ret,
                    new SqlParameter("docid", System.Data.SqlDbType.Int)
                    {
                        Value = docId
                    });

                return Convert.ToInt32(ret.Value);
            }
        }

        public Guid? GetDocumentSodGuidByDocumentId(int documentId)
        {
            // Returns null both when no HM.DK row has this id and when its idSOD is null.
            const string query = "SELECT idSOD FROM HM.DK where id = @documentId";

            using (var context = new TradeDbContext())
            {
                return context.Database.SqlQuery<Guid?>(query, new SqlParameter("documentId", documentId))
                    .FirstOrDefault();
            }
        }

        public List<dynamic> GetPurchaseDocumentClassificationsDimensionsValues(int documentId)
        {
            using (var context = tradeDbContextFactory.Create())
            {
                // SELECT * means the dynamic items carry whatever columns the source returns. The
                // dictionary entry "a" binds the @a placeholder.
                var item = context.MakeDynamicListFromSql(
                    "SELECT * FROM SSCommon.HMF_PurchasingInvoiceClassification WHERE ElementId=@a",
                    new Dictionary<string, object>() { { "a", documentId } });
                // ToList runs before the using block disposes the context, so the caller receives
                // a complete list.
                return item.ToList();
            }
        }
        #endregion IPurchasingInvoiceRepository Members
    }
}

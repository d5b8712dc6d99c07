/*
 * Builds ledger documents in Sage 50 through its COM objects, in two steps that must run in order.
 * PrepareDocuments turns a DocumentDTO into one or more open PDokument objects kept in the
 * documents list. InsertDocuments then saves those same objects and writes their database ids back
 * into the DTO. ReleaseDocuments frees the COM objects after either step, and deletes them first
 * when InsertDocuments throws. PrepareDocuments may switch the shared posting date to the DTO's
 * date; it keeps the old one in originalPostingDate so RestorePostingDate can put it back.
 */
using PrilaDex.Common.Interfaces;
using PrilaDex.FK.Api.CurrencyStorageModule.DTO;
using PrilaDex.FK.Api.CurrencyStorageModule.Properties;
using PrilaDex.FK.Api.DAL.Sage50.ITG;
using PrilaDex.FK.Api.Interfaces;
using PrilaDex.FK.Api.Interfaces.Constants;
using PrilaDex.FK.Api.ViewLayer.Interfaces.Services;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Runtime.InteropServices;

namespace PrilaDex.FK.Api.CurrencyStorageModule.Services.Sage50c
{
    public class DocumentService: IDocumentService
    {
        readonly IDateProvider dateProvider;
        readonly ITGInitializer itgInitializer;
        readonly ICheckErrorsUIService checkErrorsService;
        /// <summary>
        /// Holds the documents built by the last PrepareDocuments call until InsertDocuments saves
        /// them. Each entry is a COM object that ReleaseDocuments must free.
        /// </summary>
        private readonly List<MXDokSage50.PDokument> documents;
        private DateTime? originalPostingDate;
        
        /// <summary>
        /// Maximum records per document. Order groups are never split, so a document can hold more
        /// than this when one group alone exceeds it.
        /// </summary>
        private readonly int recordsLimit = 6000;

        /// <summary>
        /// With an initializer present, the COM CurrentDate is aligned with the current posting
        /// date here; a null initializer skips this.
        /// </summary>
        public DocumentService(IDateProvider dateProvider, ITGInitializer itgInitializer, ICheckErrorsUIService checkErrorsService)
        {
            this.dateProvider = dateProvider;
            this.itgInitializer = itgInitializer;
            this.checkErrorsService = checkErrorsService;
            documents = new List<MXDokSage50.PDokument>();
            if (this.itgInitializer != null)
            {
                this.itgInitializer.ITG.CurrentDate = dateProvider.GetCurrentPostingDate();
            }
            
        }
        public object GetITGObject()
        {
            return itgInitializer;
        }

        /// <summary>
        /// Has an effect only after PrepareDocuments changed the date. It restores both the date
        /// provider and the COM CurrentDate.
        /// </summary>
        public void RestorePostingDate()
        {
            if (originalPostingDate != null)
            {
                dateProvider.SetCurrentPostingDate(originalPostingDate.Value);
                itgInitializer.ITG.CurrentDate = originalPostingDate.Value;
            }
        }

        /// <summary>
        /// Reports problems instead of throwing: exception messages go to Errors and validation
        /// messages to Warnings. Documents left from an earlier call are released, not saved,
        /// before new ones are built.
        /// </summary>
        public ErrorDTO PrepareDocuments(DocumentDTO documentDTO, bool createNumber = true)
        {
            ErrorDTO errors = new ErrorDTO();
            try
            {
                short yearId = documentDTO.YearId;
                if (itgInitializer != null)
                {
                    // The old date is saved only when PostDate differs, and NewDocument then uses
                    // PostDate as each document's entry date.
                    if(dateProvider.GetCurrentPostingDate() != documentDTO.PostDate)
                    {
                        originalPostingDate = dateProvider.GetCurrentPostingDate();
                        dateProvider.SetCurrentPostingDate(documentDTO.PostDate);
                    }
                    itgInitializer.ITG.CurrentDate = dateProvider.GetCurrentPostingDate();
                }
                
                if (documents.Count > 0)
                    ReleaseDocuments();
               
                var records = new List<RecordDTO>();
                var count = 0;
                var nextNumber = 0;

                if (createNumber)
                {
                    // Reads the highest number for this year and type, turning NULL and negative
                    // values into 0. Each document then takes the next number, so a maximum of 12
                    // gives 13 and 14 for two documents.
                    using (var connection = new SqlConnection(PrilaDex.Common.SQL.DAL.ConnectionStringSupplier.SAConnectionString))
                    {
                        connection.Open();
                        using (var command = new SqlCommand("SELECT ISNULL(case when MAX(numer) < 0 then 0 else MAX(numer) END,0) FROM FK.dokumenty WHERE rokId=@yearId AND skrot=@type", connection))
                        {
                            command.Parameters.AddWithValue("@yearId", yearId);
                            command.Parameters.AddWithValue("@type", (object)documentDTO.Type ?? DBNull.Value);
                            nextNumber = (int)command.ExecuteScalar();
                        }
                    }
                }

                // The running count includes the current group before the check. For example, with
                // groups of 4000 and 3000 records the count reaches 7000 on the second group. The
                // first 4000 records then go into their own document, the count restarts at 3000,
                // and those records end up in the final document.
                foreach (var item in documentDTO.Records.GroupBy(x => x.Order))
                {
                    count += item.Count();
                    // nowy dokument co 6000 rekordów
                    if (count > recordsLimit)
                    {
                        // Without numbering, split documents are named Name/1, Name/2 and so on
                        // from the list size, while the last one keeps the plain Name.
                        var item2 = NewDocument(documentDTO, yearId, createNumber ? string.Format("{0} {1} {2}", documentDTO.Type, ++nextNumber, documentDTO.Name) :
                            string.Format("{0}/{1}", documentDTO.Name,documents.Count() + 1));
                        // The document's position in the list, not its database id, is passed as
                        // documentId and stored on each record.
                        InsertRecords(documents.Count, records, item2);
                        documents.Add(item2);
                        records.Clear();
                        count = item.Count();
                    }
                    records.AddRange(item);
                }
                var item3 = NewDocument(documentDTO, yearId, createNumber ? string.Format("{0} {1} {2}", documentDTO.Type, ++nextNumber, documentDTO.Name) : 
                    documentDTO.Name );
                InsertRecords(documents.Count, records, item3);
                documents.Add(item3);

                // Validation messages are added only as warnings, so a document that fails
                // validation is still kept for InsertDocuments.
                foreach (var doc in documents)
                {
                    var errorsDefinition = new MXDokSage50.DocErrorsClass();
                    doc.Validate();
                    for (int i = 0; i < errorsDefinition.Count(); i++)
                        errors.Warnings.Add(errorsDefinition.Description[i]);
                }

            }
            catch (Exception exception)
            {
                errors.Errors.Add(exception.Message);
                // Documents are freed without deletion, and a changed posting date stays changed
                // until RestorePostingDate is called.
                ReleaseDocuments();
            }
            return errors;
        }

        /// <summary>
        /// Opens the document with the "{yearId};BUFOR" string, the same form DeleteDocument uses,
        /// and fills its header from the DTO and the posting date provider.
        /// </summary>
        private MXDokSage50.PDokument NewDocument(DocumentDTO documentDTO, int yearId, string name)
        {
            var document = new MXDokSage50.PDokument();
            document.Open(string.Format("{0};BUFOR", yearId), itgInitializer.ITG);
            document.Value["skrot"] = documentDTO.Type;
            document.Value["nazwa"] = name; 
            document.Value["tresc"] = documentDTO.Content; 
            document.Value["datawpr"] = dateProvider.GetCurrentPostingDate();
            document.Value["datadok"] = documentDTO.DocumentDate;
            document.Value["dataokr"] = documentDTO.PeriodDate;
            document.Value["dataOper"] = documentDTO.OperationDate;
            document.Value["automat"] = 129; 
            return document;
        }

        /// <summary>
        /// Each Order group becomes one document group holding the first Debit and the first Credit
        /// record; any other records in the group are not written. A group missing either side
        /// throws ArgumentException, which PrepareDocuments turns into an error.
        /// </summary>
        private void InsertRecords(int documentId, List<RecordDTO> records , MXDokSage50.PDokument document)
        {
            
                foreach (var item in records.GroupBy(x => x.Order))
                {
                    document.Grupa.Insert();
                    document.Grupa.Rozbicie = -1;
                    var records2 = new List<RecordDTO>();
                    records2.Add(item.Where(x => x.Side == AccountSide.Debit).FirstOrDefault());
                    records2.Add(item.Where(x => x.Side == AccountSide.Credit).FirstOrDefault());
                    if (records2.Any(x => x == null))
                        throw new ArgumentException("Nieprawidłowe zapisy w parametrze");
                    var zapis = document.Grupa.Zapis;
                    foreach (var it in records2)
                    {
                        // The first entry fills the current Zapis; only the second calls Insert to
                        // add a new row.
                        if (!it.Equals(records2.First()))
                            zapis.Insert();
                        zapis.Konto = it.Account;
                        zapis.Value["opis"] = it.Description;
                        zapis.Value["typopisu"] = 1; 
                        //zapisy walutowe
                        if (!string.IsNullOrEmpty(it.Currency))
                        {
                            // Currency entries store the foreign amount and its converted amount,
                            // each rounded to two places, plus the unrounded rate. For example,
                            // 100 at rate 4.3215 gives 100 and 432.15. The rate table and rate
                            // type are written only for a positive RateId.
                            zapis.Value["wkwota"] = Math.Round(Convert.ToDouble(it.Value), 2);
                            zapis.Value["kwota"] = Math.Round(Convert.ToDouble(it.Value * it.Rate), 2);
                            zapis.Value["waluta"] = it.Currency;
                            zapis.Value["kurs"] = Convert.ToDouble(it.Rate);
                            if (it.RateId > 0)
                            {
                                zapis.Value["tabela"] = it.RateId;
                                zapis.Value["typkursu"] = it.RateType;
                            }
                        }
                        else
                        {
                            zapis.Value["kwota"] = Math.Round(Convert.ToDouble(it.Value), 2);
                        }
                        it.DocumentId = documentId;
                        // IdForSettlement is read back from the filled entry, so the RecordDTO
                        // objects in the caller's DTO carry it after preparation.
                        it.IdForSettlement = Convert.ToInt32(zapis.Value["idDlaRozliczen"]);
                    }
                }
        }

        /// <summary>
        /// Saves the documents from the previous PrepareDocuments call; documentDTO only receives
        /// each saved id and name in Identifiers. A failed insert adds DocErrorsClass messages,
        /// type 2 as errors and others as warnings, and the loop moves on to the next document.
        /// </summary>
        public ErrorDTO InsertDocuments(DocumentDTO documentDTO)
        {
            ErrorDTO errors = new ErrorDTO();
            try
            {
                short yearId = dateProvider.GetCurrentYearId();
                int errorTypeConst = 2;
                foreach (var document in documents)
                {
                    var errorsDefinition = new MXDokSage50.DocErrorsClass();
                    if (document.Insert() > 0)
                    {
                        var documentId = Convert.ToInt32(document.Value["id"]);
                        documentDTO.Identifiers.Add(documentId, string.Format("{0}", document.Value["nazwa"]));
                    }
                    else
                    {
                        for (int i = 0; i < errorsDefinition.Count(); i++)
                            if (errorsDefinition.Type(i) == errorTypeConst)
                                errors.Errors.Add(errorsDefinition.Description[i]);
                            else
                                errors.Warnings.Add(errorsDefinition.Description[i]);
                    }
                }
                // After a normal run all documents are freed without deletion, even when some
                // inserts failed.
                ReleaseDocuments();
            }
            catch(Exception exception)
            {
                errors.Errors.Add(exception.Message);
                ReleaseDocuments(true);
            }
            return errors;
        }

        /// <summary>
        /// Zwalnianie obiektu COM Sage - używane po zapisie dokumentów
        /// </summary>
        public bool ReleaseDocuments(bool delete = false)
        {
            // When delete is true, Delete runs for every document because it is evaluated before
            // succes in the condition. The result turns false after any Delete returns 0, but
            // every COM object is still released and the list is emptied.
            bool succes = true;
            foreach (var i in documents)
            {
                if(delete && i.Delete() == 0 && succes)
                    succes = false;
                Marshal.ReleaseComObject(i);
            }    
            documents.Clear();
            return succes;
        }

        /// <summary>
        /// Works on its own PDokument, separate from the documents list. It returns true only when
        /// both GetByID and Delete return a non-negative value.
        /// </summary>
        public bool DeleteDocument(int id, int yearId)
        {
            bool result = false;
            var document = new MXDokSage50.PDokument();
            document.Open(string.Format("{0};BUFOR", yearId), itgInitializer.ITG);
            if (document.GetByID(id) >= 0)
            {
                if (document.Delete() >= 0)
                {
                    result = true;
                    Marshal.ReleaseComObject(document);
                }  
            }
            return result;
        }
    }
}

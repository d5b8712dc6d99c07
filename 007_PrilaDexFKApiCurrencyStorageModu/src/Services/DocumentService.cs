/*
 * Builds accounting documents in the buffer from a DocumentDTO, then saves or discards them.
 * PrepareDocuments may move the posting date to the DTO's date. It can also read the highest
 * existing number for the document type. It then splits the records, grouped by Order, into
 * PDokument objects kept in the shared documents list. InsertDocuments saves each kept document
 * and records its id and name in the DTO. ReleaseDocuments frees the COM objects and empties the
 * list, optionally deleting them first. RestorePostingDate puts back the date saved by
 * PrepareDocuments, so the expected order is PrepareDocuments, then InsertDocuments or
 * ReleaseDocuments, then RestorePostingDate.
 */
#region

using MXDokFKForte;
using PrilaDex.Common.SQL.DAL;
using PrilaDex.FK.Api.CurrencyStorageModule.DTO;
using PrilaDex.FK.Api.DAL.ITG;
using PrilaDex.FK.Api.Interfaces;
using PrilaDex.FK.Api.ViewLayer.Interfaces.Services;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Runtime.InteropServices;
using AccountSide = PrilaDex.FK.Api.Interfaces.Constants.AccountSide;

#endregion

namespace PrilaDex.FK.Api.CurrencyStorageModule.Services
{
    public class DocumentService : IDocumentService
    {
        #region Variables

        private readonly IDateProvider dateProvider;
        private readonly ITGInitializer itgInitializer;
        private readonly ICheckErrorsUIService checkErrorsService;

        /// <summary>
        /// Documents built by PrepareDocuments and waiting for InsertDocuments or ReleaseDocuments;
        /// each entry is a COM object that ReleaseDocuments frees.
        /// </summary>
        private readonly List<PDokument> documents;

        /// <summary>
        /// Record count at which PrepareDocuments starts a new document; groups sharing an Order
        /// are never split across documents, so a document exceeds this only when a single group
        /// alone does.
        /// </summary>
        private readonly int recordsLimit = 6000;
        /// <summary>
        /// Posting date in force before PrepareDocuments changed it; null until PrepareDocuments
        /// first changes the date, and while null RestorePostingDate does nothing.
        /// </summary>
        private DateTime? originalPostingDate;

        #endregion

        #region Constructors

        public DocumentService(IDateProvider dateProvider, ITGInitializer itgInitializer, ICheckErrorsUIService checkErrorsService)
        {
            this.dateProvider = dateProvider;
            this.itgInitializer = itgInitializer;

            this.checkErrorsService = checkErrorsService;

            this.documents = new List<PDokument>();

            // The ITG session date follows the provider's current posting date, so documents
            // opened later use it.
            if (this.itgInitializer != null)
                this.itgInitializer.ITG.CurrentDate = dateProvider.GetCurrentPostingDate();
        }

        #endregion

        #region Interface Methods

        public object GetITGObject()
        {
            return this.itgInitializer;
        }

        /// <summary>
        /// Sets both the provider and the ITG session back to the saved date; the saved value is
        /// not cleared, so calling this again repeats the same restore.
        /// </summary>
        public void RestorePostingDate()
        {
            if (this.originalPostingDate != null)
            {
                this.dateProvider.SetCurrentPostingDate(originalPostingDate.Value);
                this.itgInitializer.ITG.CurrentDate = originalPostingDate.Value;
            }
        }

        /// <summary>
        /// Returns errors from any exception, after releasing partly built documents, and
        /// validation descriptions as warnings. When createNumber is false, documents are named
        /// from documentDTO.Name, with a /n suffix on every document but the last.
        /// </summary>
        public ErrorDTO PrepareDocuments(DocumentDTO documentDTO, bool createNumber = true)
        {
            ErrorDTO errorDTO = new ErrorDTO();
            try
            {
                short yearId = documentDTO.YearId;

                if (this.itgInitializer != null)
                {
                    // The original date is saved before switching so RestorePostingDate can undo
                    // it; if the date already matches, nothing is saved.
                    if (this.dateProvider.GetCurrentPostingDate() != documentDTO.PostDate)
                    {
                        this.originalPostingDate = this.dateProvider.GetCurrentPostingDate();
                        this.dateProvider.SetCurrentPostingDate(documentDTO.PostDate);
                    }

                    this.itgInitializer.ITG.CurrentDate = dateProvider.GetCurrentPostingDate();
                }

                // Documents left from an earlier preparation are freed first, without deleting
                // them, so the list only holds documents for this DTO.
                if (documents.Count > 0)
                {
                    ReleaseDocuments();
                }

                List<RecordDTO> documentRecords = new List<RecordDTO>();
                int recordsCounter = 0;
                int docSerialNo = 0;

                // docSerialNo starts at the largest existing number for this year and type, with
                // negatives and an empty result treated as 0, and each new document takes the next
                // value; e.g. with 41 as the largest and two documents they are named 'Type 42
                // Name' and 'Type 43 Name'.
                if (createNumber)
                {
                    using (var sqlConnection = new SqlConnection(ConnectionStringSupplier.SAConnectionString))
                    {
                        sqlConnection.Open();

                        var sqlCommand = new SqlCommand(
                                    $@"SELECT ISNULL(case when MAX(numer) < 0 then 0 else MAX(numer) END,0) FROM FK.dokumenty WHERE rokId={yearId} AND skrot=@skrot",
                                    sqlConnection);
                        sqlCommand.Parameters.AddWithValue("@skrot", $"{documentDTO.Type}");

                        docSerialNo = (int)sqlCommand.ExecuteScalar();
                    }
                }

                // When the running count passes recordsLimit, the records collected so far become
                // one document and the counter restarts at the current group's size. E.g. with
                // limit 6000, groups of 4000 and 3000 give one document of 4000, and the 3000 go
                // into the final document.
                foreach (var item in documentDTO.Records.GroupBy(x => x.Order))
                {
                    recordsCounter += item.Count();
                    if (recordsCounter > recordsLimit)
                    {
                        PDokument doc = NewDocument(documentDTO,
                        yearId,
                        createNumber ? $"{documentDTO.Type} {++docSerialNo} {documentDTO.Name}" : $"{documentDTO.Name}/{documents.Count + 1}");

                        // documents.Count is the zero-based index this document will take in the
                        // list, which InsertRecords stores on each record as DocumentId.
                        InsertRecords(documents.Count,
                        documentRecords,
                        doc);

                        documents.Add(doc);
                        // The buffer is emptied after use so the current group, added below,
                        // starts the next document.
                        documentRecords.Clear();
                        recordsCounter = item.Count();
                    }

                    documentRecords.AddRange(item);
                }


                // The remaining records always form the last document, even when the DTO holds no
                // records.
                PDokument iDocument = NewDocument(documentDTO,
                yearId,
                        createNumber ? $"{documentDTO.Type} {++docSerialNo} {documentDTO.Name}" : documentDTO.Name);

                InsertRecords(documents.Count,
                documentRecords,
                iDocument);

                documents.Add(iDocument);

                // Each prepared document is validated, and descriptions found in the DocErrors
                // collection are passed on as warnings, not errors.
                foreach (var document in documents)
                {
                    DocErrors errors = new DocErrorsClass();
                    document.Validate();

                    for (int i = 0; i < errors.Count(); i++)
                        errorDTO.Warnings.Add(errors.get_Description(i));
                }
            }
            catch (Exception exp)
            {
                errorDTO.Errors.Add(exp.Message);
                ReleaseDocuments();
            }

            return errorDTO;
        }

        /// <summary>
        /// Opens a new document in the buffer of the given year on the shared ITG session and fills
        /// its header from the DTO; the entry date is the provider's current posting date, which
        /// PrepareDocuments may have just changed.
        /// </summary>
        private PDokument NewDocument(DocumentDTO documentDTO, int yearId, string name)
        {
            PDokument iDocument = new PDokument();
            iDocument.Open($"{yearId};BUFOR", this.itgInitializer.ITG);

            iDocument.set_Value("skrot", documentDTO.Type);
            iDocument.set_Value("nazwa", name);
            iDocument.set_Value("tresc", documentDTO.Content);
            iDocument.set_Value("datawpr", dateProvider.GetCurrentPostingDate());
            iDocument.set_Value("datadok", documentDTO.DocumentDate);
            iDocument.set_Value("dataokr", documentDTO.PeriodDate);
            iDocument.set_Value("dataOper", documentDTO.OperationDate);
            iDocument.set_Value("automat", 129);
            return iDocument;
        }

        /// <summary>
        /// Each Order group becomes one booking group with one debit and one credit entry, the
        /// first record of each side. A group missing either side throws, which PrepareDocuments
        /// turns into an error. Each used record receives the document index and the settlement id
        /// read back from its entry.
        /// </summary>
        private void InsertRecords(int documentId, List<RecordDTO> records, PDokument document)
        {
            foreach (var groupedRecords in records.GroupBy(x => x.Order))
            {
                document.Grupa.Insert();
                document.Grupa.Rozbicie = -1;

                List<RecordDTO> booking = new List<RecordDTO>();
                booking.Add(groupedRecords.Where(x => x.Side == AccountSide.Debit).FirstOrDefault());
                booking.Add(groupedRecords.Where(x => x.Side == AccountSide.Credit).FirstOrDefault());

                if (booking.Any(x => x == null))
                    throw new ArgumentException("Nieprawidłowe zapisy w parametrze");

                PZapis zapis = document.Grupa.Zapis;

                foreach (var bok in booking)
                {
                    // The first booking fills the entry the group already holds after
                    // Grupa.Insert; the second gets a new entry.
                    if (!bok.Equals(booking.First()))
                        zapis.Insert();

                    zapis.Konto = bok.Account;
                    zapis.set_Value("opis", bok.Description);
                    zapis.set_Value("typopisu", 1);
                    // Currency entries store the amount in currency and the amount converted at
                    // Rate, both rounded to 2 places; e.g. Value 120 at Rate 4.1234 gives wkwota
                    // 120 and kwota 494.81 from 494.808.
                    if (!String.IsNullOrEmpty(bok.Currency))
                    {
                        zapis.set_Value("wkwota", Math.Round(Convert.ToDouble(bok.Value), 2));
                        zapis.set_Value("kwota", Math.Round(Convert.ToDouble(bok.Value * bok.Rate), 2));
                        zapis.set_Value("waluta", bok.Currency);
                        zapis.set_Value("kurs", Convert.ToDouble(bok.Rate));

                        // The rate table and rate type are written only when a positive table id
                        // is given.
                        if (bok.RateId > 0)
                        {
                            zapis.set_Value("tabela", bok.RateId);
                            zapis.set_Value("typkursu", bok.RateType);
                        }
                    }
                    else
                    {
                        zapis.set_Value("kwota", Math.Round(Convert.ToDouble(bok.Value), 2));
                    }

                    bok.DocumentId = documentId;
                    bok.IdForSettlement = Convert.ToInt32(zapis.get_Value("idDlaRozliczen"));
                }


            }
        }

        /// <summary>
        /// Saves each prepared document. A saved one adds its id and name to
        /// documentDTO.Identifiers; for a failed one, descriptions of type 2 become errors and the
        /// rest warnings. The list is then released, or on an exception the held documents are
        /// deleted before release.
        /// </summary>
        public ErrorDTO InsertDocuments(DocumentDTO documentDTO)
        {
            ErrorDTO errorDTO = new ErrorDTO();
            try
            {
                short currentYearId = this.dateProvider.GetCurrentYearId();
                int countErrors = 2;

                foreach (PDokument document in documents)
                {
                    DocErrors errors = new DocErrorsClass();
                    if (document.Insert() > 0)
                    {
                        int documentId = Convert.ToInt32(document.get_Value("id"));
                        documentDTO.Identifiers.Add(documentId,
                            $"{document.get_Value("nazwa")}");
                    }
                    else
                    {
                        for (int i = 0; i < errors.Count(); i++)
                            if (errors.Type(i) == countErrors)
                                errorDTO.Errors.Add(errors.get_Description(i));
                            else
                                errorDTO.Warnings.Add(errors.get_Description(i));
                    }
                }

                ReleaseDocuments();
            }
            catch (Exception exp)
            {
                errorDTO.Errors.Add(exp.Message);
                ReleaseDocuments(true);
            }

            return errorDTO;
        }

        /// <summary>
        /// Returns false only when delete is requested and some Delete call returns 0; every
        /// document is released as a COM object either way and the list is emptied.
        /// </summary>
        public bool ReleaseDocuments(bool delete = false)
        {
            bool isDeleted = true;

            foreach (PDokument document in this.documents)
            {
                if ((delete && document.Delete() == 0) && isDeleted)
                    isDeleted = false;

                Marshal.ReleaseComObject(document);
            }

            documents.Clear();
            return isDeleted;
        }

        /// <summary>
        /// Opens the buffer of yearId, loads the document by id and deletes it, returning true only
        /// when both calls give non-negative results.
        /// </summary>
        public bool DeleteDocument(int id, int yearId)
        {
            bool result = false;
            int flag;
            PDokument document = new PDokument();
            document.Open($"{yearId};BUFOR", this.itgInitializer.ITG);

            if ((flag = document.GetByID(id)) >= 0)
                if ((flag = document.Delete()) >= 0)
                {
                    result = true;
                    Marshal.ReleaseComObject(document);
                }

            return result;
        }

        #endregion
    }
}

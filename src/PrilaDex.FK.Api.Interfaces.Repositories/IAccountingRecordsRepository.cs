/*
 * Reads accounting records, either one by year and record id or all of those belonging to a
 * document, and creates new records.
 */
using System.Collections.Generic;
using PrilaDex.FK.Api.BusinessLayer.DTO;

namespace PrilaDex.FK.Api.Interfaces.Repositories
{
    public interface IAccountingRecordsRepository
    {
        AccountingRecordDTO ReadAccountingRecord(int yearId, int accountingRecordId);
        IList<AccountingRecordDTO> ReadDocumentAccountingRecords(DocumentDTO document);
        void CreateAccountingRecord(AccountingRecordDTO accountingRecord);
    }
}

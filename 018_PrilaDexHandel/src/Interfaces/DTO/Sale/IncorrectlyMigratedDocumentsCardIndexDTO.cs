/*
 * One card index row for a document, with Id for the row and IdDok held separately. It also
 * carries the document type, number, optional date, contractor code, gross value and description.
 */
using System;

namespace PrilaDex.Handel.Interfaces.DTO.Sale
{
    public class IncorrectlyMigratedDocumentsCardIndexDTO
    {
        public int Id { get; set; }
        public int IdDok { get; set; }
        public string DocumentType { get; set; }
        public string DocumentNumber { get; set; }
        public DateTime? DocumentDate { get; set; }
        public string ContractorCode { get; set; }
        public decimal ValueGross { get; set; }
        public string DocDescription { get; set; }
    }
}

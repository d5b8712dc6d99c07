using System;

namespace PrilaDex.Handel.Interfaces.DBO.Documents
{
    /// <summary>
    /// DBO zawierające parametry dokumentu kandydującego na dokument skorygowany
    /// </summary>
    public class CorrectedDocumentCandidateDBO
    {
        /// <summary>
        /// Id dokumentu korygowanego
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Numer dokumentu korygującego
        /// </summary>
        public string DocumentNumber { get; set; }

        /// <summary>
        /// Dodatkowy numer dokumentu
        /// </summary>
        public string ForeignDocumentNumber { get; set; }

        /// <summary>
        /// Data dokumentu zewnętrznego
        /// </summary>
        public DateTime ForeignDocumentDate { get; set; }
        
        /// <summary>
        /// Data zakupu
        /// </summary>
        public DateTime PurchaseDate { get; set; }

        /// <summary>
        /// Data wprowadzenia dokumentu
        /// </summary>
        public DateTime IntroducedDate { get; set; }
        
        /// <summary>
        /// Data otrzymania
        /// </summary>
        public DateTime ReceiptDate { get; set; }
        
        /// <summary>
        /// Wartość brutto dokumentu
        /// </summary>
        public decimal ValueGross { get; set; }
        
        /// <summary>
        /// Wartość netto dokumentu
        /// </summary>
        public decimal ValueNet { get; set; }
        
        /// <summary>
        /// Wartość podatku dokumentu
        /// </summary>
        public decimal ValueVat { get; set; }
        
        /// <summary>
        /// Nazwa dostawcy
        /// </summary>
        public string ContractorName { get; set; }

        /// <summary>
        /// Nazwa wystawcy dokumentu
        /// </summary>
        public string DepartmentName { get; set; }
    }
}

using System;

namespace PrilaDex.Handel.Interfaces.DTO.Sale
{
    /// <summary>
    /// DTO wykorzystywane do migracji historycznych statusów faktur KSeF
    /// </summary>
    public class KsefInvoiceStatusDTO
    {
        /// <summary>
        /// Names stay lower case as used for the migration.
        /// </summary>
        public Guid guidEarch { get; set; }  // UUID Faktury w KSeF - odpowiednik pola sfGuidEarch

        public int? statusKsef { get; set; } // Status faktury ze wskazaniem upoważnienia do pozyskania faktury ustrukturyzowanej 
    }
}

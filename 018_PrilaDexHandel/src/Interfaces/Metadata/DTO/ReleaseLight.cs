/*
 * Flat counterpart of Release, holding its twelve values as plain auto-properties on LightDataRow;
 * System is imported for the two DateTime properties.
 */
using System;
using PrilaDex.Common.Metadata.API.Services;
                 

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    public class ReleaseLight : LightDataRow
    {
        
        /// <summary>
        /// Column names in declaration order, matching both this class's properties and the GetProp
        /// keys of Release.
        /// </summary>
        protected static readonly string[] LocalProps = new[] { "Id", "PositionId", "Settled", "InventoryName", "Price", "DeliveryDate", "DeliveryDocument", "DeliveryId", "Country", "ReleaseDate", "ReleaseDocument", "ReleaseDocumentId"};

        public static string[] Props
        {
            get { return LocalProps; }
        }

        public int Id { get; set; }
    
        public int PositionId { get; set; }
    
        public double Settled { get; set; }
    
        public string InventoryName { get; set; }
    
        public decimal Price { get; set; }
    
        /// <summary>
        /// A non-nullable DateTime, so a row whose date was never set holds DateTime.MinValue.
        /// </summary>
        public DateTime DeliveryDate { get; set; }
    
        public string DeliveryDocument { get; set; }
    
        public int DeliveryId { get; set; }
    
        public string Country { get; set; }
    
        public DateTime ReleaseDate { get; set; }
    
        public string ReleaseDocument { get; set; }
    
        public int ReleaseDocumentId { get; set; }
        
    }
}

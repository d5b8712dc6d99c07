using PrilaDex.App.Interfaces;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace PrilaDex.Handel.Interfaces.ViewModels.PositionsGrid
{
    /// <summary>
    /// Interface commons for sale positions
    /// </summary>
    public interface ISalePositionViewModel : IDirtyChecking, INotifyPropertyChanged
    {
        /// <summary>
        /// Ordinal number of the position in the document.
        /// </summary>
        int OrdinalNumber { get; set; }
        /// <summary>
        /// Unique id
        /// </summary>
        int? Id { get; set; }
        /// <summary>
        /// Dynamic fields
        /// </summary>
        object DynamicFields { get; }
        /// <summary>
        /// Vat rate id
        /// </summary>
        int? VatRateId { get; }
        /// <summary>
        /// Flag indicates if the Vat rate is the Reverse charge
        /// </summary>
        bool IsReverseCharge { get; }
        /// <summary>
        /// Value of the position after the discount.
        /// </summary>
        decimal ValueAfterDiscount { get; }
        /// <summary>
        /// Product id
        /// </summary>
        int? ProductId { get; }
        /// <summary>
        /// Discription of the product 
        /// </summary>			
        string ProductDescription { get; }
        /// <summary>
        /// Name of the product 
        /// </summary>	
        string ProductName { get; }
        /// <summary>
        /// Code product
        /// </summary>
        string ProductCode { get; }
        /// <summary>
        /// Price Type lookup
        /// </summary>
        int? PriceTypeId { get; }
        /// <summary>
        /// Unit of measure (UOM)
        /// </summary>			
        string UnitOfMeasurement { get; }
        /// <summary>
        /// Quantity 
        /// </summary>			
        decimal Quantity { get; }
        /// <summary>
        /// Unit price
        /// </summary>			
        decimal Price { get; }
        /// <summary>
        /// Value gross
        /// </summary>	
        decimal ValueGross { get; }
        /// <summary>
        /// Value net
        /// </summary>			
        decimal ValueNet { get; }
        /// <summary>
        /// Value Vat
        /// </summary>			
        decimal ValueVat { get; }
        /// <summary>
        /// Price list price
        /// </summary>			
        decimal PriceListPrice { get; }
        /// <summary>
        /// Discount amount
        /// </summary>
        decimal DiscountAmount { get; set; }

        /// <summary>
        /// Free-form data keyed by name.
        /// </summary>
        IDictionary<string, object> ExtraData { get; }
    }
}

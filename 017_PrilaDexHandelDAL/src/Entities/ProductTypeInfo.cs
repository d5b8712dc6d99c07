/*
 * Pairs a product id, marked as the EF key, with that product's ProductType.
 */
using PrilaDex.Handel.BusinessLayer.Enums;
using System.ComponentModel.DataAnnotations;

namespace PrilaDex.Handel.Dal.Entities
{
    public class ProductTypeInfo
    {
        [Key]
        public int ProductId { get; set; }
        public ProductType Type { get; set; }
    }
}

/*
 * Plain product pick record. ProductType starts at the enum's zero value until set.
 */
using PrilaDex.Handel.BusinessLayer.Enums;

namespace PrilaDex.Handel.Core.Interfaces.DTO.Products
{
    public class ProductChoiceInfo
    {
        public int Id { get; set; }
        public string Tag { get; set; }
        public string Shortcut { get; set; }
        public string Name { get; set; }
        public ProductType ProductType { get; set; }
    }
}

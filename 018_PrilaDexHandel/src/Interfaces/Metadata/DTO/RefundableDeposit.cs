/*
 * Wraps one refundable deposit row for XML serialization: integer ids, a package name and package
 * id, the deposit's own name, and decimal quantity, price and value. Every property is a getter
 * that fetches a typed simple wrapper from the inherited GetProp, under a key spelled exactly like
 * the property, with a factory that builds an empty wrapper. Renaming a property without also
 * changing its key string would make the two differ.
 */
using System.Xml.Serialization;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    public class RefundableDeposit : ComplexTypeWrapper
    {
        [XmlElement]public virtual ISimpleTypeWrapper<int> Id
        { 
            get
            {
                // Id and the other integer keys use non-nullable int wrappers, unlike the int? id
                // in RelatedOrderPosition.
                return GetProp("Id", () => new SimpleTypeWrapper<int>());
            }
        }



        [XmlElement]public virtual ISimpleTypeWrapper<int> DKId
        { 
            get
            {
                return GetProp("DKId", () => new SimpleTypeWrapper<int>());
            }
        }



        [XmlElement]public virtual ISimpleTypeWrapper<string> PackageName
        { 
            get
            {
                return GetProp("PackageName", () => new SimpleTypeWrapper<string>());
            }
        }



        [XmlElement]public virtual ISimpleTypeWrapper<int> PackageId
        { 
            get
            {
                return GetProp("PackageId", () => new SimpleTypeWrapper<int>());
            }
        }



        [XmlElement]public virtual ISimpleTypeWrapper<string> RefundableDepositName
        { 
            get
            {
                return GetProp("RefundableDepositName", () => new SimpleTypeWrapper<string>());
            }
        }



        /// <summary>
        /// Quantity, Price and Value are separate decimal wrappers, and nothing here derives Value
        /// from Quantity and Price, so each one is read and set on its own.
        /// </summary>
        [XmlElement]public virtual ISimpleTypeWrapper<decimal> Quantity
        { 
            get
            {
                return GetProp("Quantity", () => new SimpleTypeWrapper<decimal>());
            }
        }



        [XmlElement]public virtual ISimpleTypeWrapper<decimal> Price
        { 
            get
            {
                return GetProp("Price", () => new SimpleTypeWrapper<decimal>());
            }
        }



        [XmlElement]public virtual ISimpleTypeWrapper<decimal> Value
        { 
            get
            {
                return GetProp("Value", () => new SimpleTypeWrapper<decimal>());
            }
        }
    }
}

/*
 * Holds one package row attached to a product: a package id and name, a refundable deposit as both
 * text and a decimal value, and Included and Active flags. Each property reads its value wrapper
 * by name through GetProp, and XPaths exposes element names for building paths.
 */
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using System.Xml.Serialization;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    public class ProductPackage : ComplexTypeWrapper
    {
        /// <summary>Element names of a package row, for paths built from them.</summary>
        public static class XPaths
        {
            /// <summary>
            /// Qualifying with DTO makes nameof pick the class rather than this constant of the
            /// same name; the result is "ProductPackage".
            /// </summary>
            public const string ProductPackage = nameof(DTO.ProductPackage);
            /// <summary>
            /// nameof keeps only the last identifier, so this is "PackageId", the same as the
            /// element name below.
            /// </summary>
            public const string PackageId = nameof(DTO.ProductPackage.PackageId);
        }

        [XmlElement(nameof(Id))]
        public virtual ISimpleTypeWrapper<int> Id
            => GetProp(nameof(Id), () => new SimpleTypeWrapper<int>());

        [XmlElement(nameof(PackageId))]
        public virtual ISimpleTypeWrapper<int> PackageId
            => GetProp(nameof(PackageId), () => new SimpleTypeWrapper<int>());

        [XmlElement(nameof(PackageName))]
        public virtual ISimpleTypeWrapper<string> PackageName
            => GetProp(nameof(PackageName), () => new SimpleTypeWrapper<string>());

        /// <summary>
        /// The text deposit and its decimal value below are separate elements, and nothing in this
        /// class keeps them in step.
        /// </summary>
        [XmlElement(nameof(RefundableDeposit))]
        public virtual ISimpleTypeWrapper<string> RefundableDeposit
            => GetProp(nameof(RefundableDeposit), () => new SimpleTypeWrapper<string>());

        [XmlElement(nameof(RefundableDepositValue))]
        public virtual ISimpleTypeWrapper<decimal> RefundableDepositValue
            => GetProp(nameof(RefundableDepositValue), () => new SimpleTypeWrapper<decimal>());

        [XmlElement(nameof(IsIncluded))]
        public virtual ISimpleTypeWrapper<bool> IsIncluded
            => GetProp(nameof(IsIncluded), () => new SimpleTypeWrapper<bool>());

        [XmlElement(nameof(IsActive))]
        public virtual ISimpleTypeWrapper<bool> IsActive
            => GetProp(nameof(IsActive), () => new SimpleTypeWrapper<bool>());
    }
}

/*
 * Supplies the captions of a dialog that asks for a count of product sets, built from the product
 * type name and the kind of document. ProductTypeName1 and ProductTypeName2 are computed from
 * productTypeName on each read. They are announced again only when ProductTypeName changes, so
 * DocumentType and DocumentBaseType should be set before it.
 */
using PrilaDex.Common.Wpf.ViewModel;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.BusinessLayer.Enums;
using System;

namespace PrilaDex.Handel.ApplicationLayer.ViewModels
{
    public class ProductSetCountViewModel : ViewModelBase
    {
        /// <summary>
        /// Compared case-insensitively with productTypeName to choose between the two word forms in
        /// the derived captions.
        /// </summary>
        private const string productSetName = "kompletem";

        private string productName;
        private string productTypeName;
        private double productSetCount;

        public string ProductName
        {
            get { return productName; }
            set
            {
                if (productName != value)
                {
                    productName = value;
                    OnPropertyChanged(nameof(ProductName));
                }
            }
        }

        public string ProductTypeName
        {
            get { return productTypeName; }
            set
            {
                if (productTypeName != value)
                {
                    productTypeName = value;
                    OnPropertyChanged(nameof(ProductTypeName));
                    OnPropertyChanged(nameof(ProductTypeName1));
                    OnPropertyChanged(nameof(ProductTypeName2));
                }
            }
        }

        public string ProductTypeName1
        {
            get
            {
                // Throws NullReferenceException while ProductTypeName is still null, because
                // Equals is called on it.
                if (productTypeName.Equals(productSetName, StringComparison.InvariantCultureIgnoreCase))
                {
                    return "kompletu";
                }

                return "zestawu";
            }
        }

        public string ProductTypeName2
        {
            get
            {
                // Kept as the prefix when no branch below matches, for example for an internal
                // document that is neither an adoption nor a release.
                var typeName = "\b";

                if (DocumentBaseType == DocumentBaseTypeEnum.InternalDocument)
                {
                    if (DocumentType?.Type == DocumentTypeEnum.Magazine_Adoption)
                    {
                        typeName = "przyjmowanych";
                    }
                    else if (DocumentType?.Type == DocumentTypeEnum.Magazine_MagazineRelease)
                    {
                        typeName = "wydawanych";
                    }
                }
                else if (DocumentBaseType == DocumentBaseTypeEnum.SettledSale || DocumentBaseType == DocumentBaseTypeEnum.Sale)
                {
                    typeName = "sprzedawanych";
                }
                else if (DocumentBaseType == DocumentBaseTypeEnum.SettledPurchase || DocumentBaseType == DocumentBaseTypeEnum.Purchase)
                {
                    typeName = "kupowanych";
                }

                // Example: DocumentBaseType Sale with ProductTypeName "Kompletem" gives
                // "sprzedawanych kompletów"; a Purchase with any other type name gives "kupowanych
                // zestawów".
                if (productTypeName.Equals(productSetName, StringComparison.InvariantCultureIgnoreCase))
                {
                    return $"{typeName} kompletów";
                }

                return $"{typeName} zestawów";
            }
        }

        public double ProductSetCount
        {
            get { return productSetCount; }
            set
            {
                if (productSetCount != value)
                {
                    productSetCount = value;
                    OnPropertyChanged(nameof(ProductSetCount));
                }
            }
        }
        /// <summary>
        /// These two properties raise no change notification, and ProductTypeName2 reads them only
        /// when it is recomputed.
        /// </summary>
        public DocumentType DocumentType { get; set; }

        public DocumentBaseTypeEnum DocumentBaseType { get; set; }
    }
}

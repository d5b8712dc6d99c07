/*
 * Presents a product as it appears on a document, built either empty or from a
 * DocumentProductInfoDBO. Its units of measure sit in two parallel lists, names and conversion
 * factors, which GetUoMConversionFactor and DefaultConversionFactor read by a shared index.
 */
using Newtonsoft.Json;
using PrilaDex.Handel.Interfaces.DBO.Documents;
using PrilaDex.Handel.Interfaces.DTO.VatRates;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Common.Metadata.API.DTO;
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.Interfaces.DTO.Products
{
    [Serializable]
    public class DocumentProductInfoDTO : IDocumentProductInfoDTO
    {
        /// <summary>
        /// Leaves UnitsOfMeasurement and ConversionFactors null; they must be set before
        /// GetUoMConversionFactor is called with a non-null unit.
        /// </summary>
        public DocumentProductInfoDTO(){ }

        public DocumentProductInfoDTO(DocumentProductInfoDBO dbo)
        {
            Id = dbo.Id;
            Name = dbo.Name;
            Shortcut = dbo.Code;
            Barcode = dbo.Barcode;
            VatRateId = dbo.VatRateId;
            IsReverseCharge = dbo.IsReverseCharge;
            Mpp = dbo.Mpp;
            RecordUnitOfMeasurement = dbo.RecordUoM;
            DefaultUnitOfMeasurement = dbo.DefaultUoM;
            // Index 0 is always the record unit with factor 1. Each additional unit is appended,
            // together with its factor, only when its name is non-empty, so both lists keep the
            // same length. If only AdditionalUoM2 is filled, it lands at index 1.
            UnitsOfMeasurement = new List<string>() { dbo.RecordUoM };
            ConversionFactors = new List<decimal>() { 1 };
            if (!String.IsNullOrEmpty(dbo.AdditionalUoM1))
            {
                UnitsOfMeasurement.Add(dbo.AdditionalUoM1);
                ConversionFactors.Add(dbo.AdditionalUoMConversionFactor1);
            }
            if (!String.IsNullOrEmpty(dbo.AdditionalUoM2))
            {
                UnitsOfMeasurement.Add(dbo.AdditionalUoM2);
                ConversionFactors.Add(dbo.AdditionalUoMConversionFactor2);
            }
            ProductType = dbo.ProductTypeId;
            ProductTypeExt = dbo.ProductTypeExtId;
            IsPriceNegotiable = dbo.IsPriceNegotiable;
            SettlementMethod = dbo.SettlementMethod;
            IsActive = dbo.IsActive;
            LastPurchasePrice = dbo.LastPurchasePrice;
            PKWiU = dbo.PKWiU;
            JPK_V7 = dbo.JPK_V7;
        }





        public int Id { get; set; }


        public string Name { get; set; }
        public string Shortcut { get; set; }

        public string Barcode { get; set; }

        public int? VatRateId { get; set; }

        public bool IsReverseCharge { get; set; }

        public bool Mpp { get; set; }

        public string RecordUnitOfMeasurement { get; set; }

        public string DefaultUnitOfMeasurement { get; set; }

        /// <summary>
        /// Recomputed on each read from DefaultUnitOfMeasurement, so it follows changes to that
        /// property.
        /// </summary>
        public decimal DefaultConversionFactor { get { return GetUoMConversionFactor(DefaultUnitOfMeasurement); } }

        /// <summary>
        /// Returns the factor at the unit's index. Null, an unknown unit (index -1) and the record
        /// unit (index 0) all give 1. Example: with AdditionalUoM1 at factor 2.5, passing that
        /// unit's name returns 2.5. Matching uses List.IndexOf, so it is exact and case-sensitive.
        /// </summary>
        public decimal GetUoMConversionFactor(String unitOfMeasurement)
        {
            if(unitOfMeasurement!=null)
            {
                int index= UnitsOfMeasurement.IndexOf(unitOfMeasurement);
                if(index>0)
                {
                    return ConversionFactors[index];
                }
            }
            return 1;
        }

        public List<string> UnitsOfMeasurement { get; set; }

        public List<decimal> ConversionFactors { get; set; }

        public Handel.BusinessLayer.Enums.ProductType ProductType { get; set; }

        public Handel.BusinessLayer.Enums.ProductType ProductTypeExt { get; set; }

        public bool IsPriceNegotiable { get; set; }

        public bool IsActive { get; set; }

        public decimal LastPurchasePrice { get; set; }

        public Handel.BusinessLayer.Enums.ProductSaleMethod SettlementMethod { get; set; }

        public string PKWiU { get; set; }

        public string JPK_V7 { get; set; }
    }
}

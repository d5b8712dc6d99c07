/*
 * Describes a sale document on top of the trade base document. Each wrapped property is obtained
 * through GetProp with its own name and a factory for its default wrapper, and is serialized under
 * the XML element given by its attribute. Predicates over the document type decide whether prices
 * must be gross or net, whether currency rules apply and whether a reservation-with-deliveries
 * indication is required. The price and calculation property lists come from
 * SaleBasePositionLightPropertyHelper.
 */
using System;

using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Handel.Interfaces.Metadata.Helpers;
using PrilaDex.Handel.BusinessLayer.Enums;
using System.Xml.Serialization;
using System.Linq;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
	public class SaleBaseDocument : TradeBaseDocument
	{
		[XmlElement("OperationDate")]
		public override ISimpleTypeWrapper<DateTime?> OperationDate => GetProp(nameof(OperationDate), () => new SimpleTypeWrapper<DateTime?>());

		[XmlElement("PriceTypeId")]
		public virtual IDictionaryTypeWrapper<int> PriceTypeId => GetProp(nameof(PriceTypeId), () => DictionaryTypeWrapper<int>.DefaultProperty(new DictionaryRelationInfo(
			DataRelation.DataType.TradeDictionaryElement, DataRelation.DataTypeField.Id, DisplayMemberType.Title,
			new[]
			{
				new DataRelation.Filter(DataRelation.DataType.TradeDictionary, ApiFilterCondition.eq(TradeDictionary.Shortcut,
					TradeDictionary.SellingPriceTypes))
			})));

		[XmlElement("Discount")]
		public virtual ISimpleTypeWrapper<decimal> Discount => GetProp(nameof(Discount), () => new SimpleTypeWrapper<decimal>());

		[XmlElement("ZeroVatRate")]
		public virtual ISimpleTypeWrapper<bool> ZeroVatRate => GetProp(nameof(ZeroVatRate), () => new SimpleTypeWrapper<bool>());

		[XmlElement("ElementsOfSetDocumentStatus")]
		public virtual ISimpleTypeWrapper<short> ElementsOfSetDocumentStatus => GetProp(nameof(ElementsOfSetDocumentStatus), () => new SimpleTypeWrapper<short>());

		[XmlElement(nameof(DocumentPositions))]
		[XmlArrayItem(nameof(SaleBasePosition), typeof(SaleBasePosition))]
		public override ICollectionTypeWrapper DocumentPositions => GetProp(nameof(DocumentPositions), nameof(SaleBasePosition), typeof(SaleBasePosition), () => new CollectionTypeWrapper());


		public override bool Validate()
		{
			return base.Validate();
		}

		/// <summary>
		/// Only RetailInvoice requires gross prices.
		/// </summary>
		public bool MustPriceKindBeGross()
		{
			return 
				IsOfDocumentType(DocumentTypeEnum.RetailInvoice);
		}

		/// <summary>
		/// Order, Waybill, Invoice and VATInvoice require net prices. A type that matches neither
		/// list returns false from both this method and MustPriceKindBeGross.
		/// </summary>
		public bool MustPriceKindBeNet()
		{
			return 
				IsOfDocumentType(DocumentTypeEnum.Order) ||
				IsOfDocumentType(DocumentTypeEnum.Waybill) ||
				IsOfDocumentType(DocumentTypeEnum.Invoice) ||
				IsOfDocumentType(DocumentTypeEnum.VATInvoice);
		}

		public override bool MustHaveReservationWithDeliveriesIndication()
		{
			// Keeps every case the base rule covers and adds RetailInvoice.
			return 
				base.MustHaveReservationWithDeliveriesIndication() ||
				IsOfDocumentType(DocumentTypeEnum.RetailInvoice);
		}

		public bool IsForeignOrderDocument()
		{
			return
				IsOfDocumentType(DocumentTypeEnum.ForeignOrder, DocumentTypeEnum.ForeignOrderWarning);
		}

		public override string[] GetPricesProperties()
		{
			return SaleBasePositionLightPropertyHelper.GetPricesProperties;
		}

		public override string[] GetCalculationProperties()
		{
			// The helper's properties come first and the base ones follow. Distinct removes names
			// that appear in both lists and keeps each name's first position.
			return SaleBasePositionLightPropertyHelper.CalculationProperties.Concat(base.GetCalculationProperties()).Distinct().ToArray();
		}

		public override bool IsCurrencyDocumentAndNotInvoice()
		{
			return IsOfDocumentType(DocumentTypeEnum.Invoice,
						 DocumentTypeEnum.ProFormaInvoice,
						 DocumentTypeEnum.VATInvoice,
						 DocumentTypeEnum.SaleOrderClosing,
						 DocumentTypeEnum.Waybill,
						 DocumentTypeEnum.SaleOrderRealization);
		}

		public override bool IsCurrencyDocument()
		{
			// Covers every type in IsCurrencyDocumentAndNotInvoice plus the four service document
			// types.
			return IsCurrencyDocumentAndNotInvoice() ||
						 IsOfDocumentType(DocumentTypeEnum.Service,
						 DocumentTypeEnum.ServiceInvoice,
						 DocumentTypeEnum.VATWaybillForService,
						 DocumentTypeEnum.VATInvoiceForServices);
		}
		public override bool CanAddSetPosition()
		{
			return true;
		}

		public virtual bool ShouldCalculateRefundableDeposits()
		{
			return false;
		}

		/// <summary>
		/// True only when the status value is exactly 0.
		/// </summary>
		public bool HasSetsWithoutElements() => ElementsOfSetDocumentStatus.Value == 0;

		public virtual bool PaymentDeadlineApplies()
		{
			return true;
		}
		
		public override void ClearContractor(int? oldContractorId = null)
		{
			base.ClearContractor(oldContractorId);
			// Runs after the base clearing, so every call leaves Discount at zero, whatever
			// oldContractorId is.
			Discount.Value = decimal.Zero;
		}
	}
}

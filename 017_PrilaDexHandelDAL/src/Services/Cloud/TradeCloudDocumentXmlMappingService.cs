/*
 * Turns a cloud purchase document given as XML into a preview DTO and serialises it back to an
 * XDocument. GenerateStructuredXmlAsync deserialises the element into an
 * AgentPurchaseDocumentEntity, and Map copies the header, both contractor blocks, the positions
 * and the VAT summary. Map first decides whether the document is in foreign currency and stores
 * that in a static flag. GetDocumentPositions and the VAT and gross helpers then read the flag to
 * choose between currency amounts and the stored PLN amounts.
 */
using PrilaDex.Handel.Dal.Entities;
using PrilaDex.Handel.Interfaces.DTO.Cloud;
using Symfonia.Business.Cloud.Interfaces.DTO;
using Symfonia.Business.Cloud.Interfaces.Helpers;
using Symfonia.Business.Cloud.Interfaces.Services;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using VatRate = PrilaDex.Handel.Interfaces.DTO.Cloud.VatRate;

namespace PrilaDex.Handel.Dal.Services.Cloud
{
	public class TradeCloudDocumentXmlMappingService : ICloudDocumentXmlMappingService
	{
		/// <summary>
		/// Map sets this flag on every call, and the position helpers read it. Because it is
		/// static, all instances and calls share it, so Map must set it before any position is
		/// built.
		/// </summary>
		private static bool _isForeignCurrency;

		public async Task<XDocument> GenerateStructuredXmlAsync(XElement xmlElement)
		{
			// Only a document that deserialises and has a non-null Info is mapped; any other input
			// returns null.
			if (XmlSerializationHelper.TryDeserialize(xmlElement, out AgentPurchaseDocumentEntity docEntity)
			    && docEntity.Info != null)
			{
				var xmlDocument = await Map(docEntity).SerializeToXDocumentAsync();
				return xmlDocument;
			}

			return null;
		}

		public static SodDocumentPreviewDto Map(AgentPurchaseDocumentEntity agentPurchaseDocumentEntity)
		{
			var currency = agentPurchaseDocumentEntity.DokumentZk.Waluta;
			var exchangeRate = agentPurchaseDocumentEntity.DokumentZk.Kurs;
			// For example, "EUR" at rate 4.25 gives true. "EUR" at rate 1, an empty currency, or
			// any code containing "PLN" gives false, and then the document's PLN amounts are used.
			_isForeignCurrency = !string.IsNullOrEmpty(currency) && !currency.Contains("PLN") && exchangeRate != 1;

			// The positions are built only after the flag is set, because each position reads it.
			// In the foreign case the header Value and ValueVat below are sums over these
			// positions.
			var documentPositions = GetDocumentPositions(agentPurchaseDocumentEntity.DokumentZk.PozycjeDokumentu);
			// In the foreign case the gross total comes from the document's WartoscWWalucie, not
			// from the summed positions. In PLN the net, VAT and gross totals all come straight
			// from the document.
			return new SodDocumentPreviewDto
			{
				RecipientPerson = agentPurchaseDocumentEntity.DokumentZk.OdebranyPrzez ?? "",
				ForeignDocumentDate = ConvertStringToDate(agentPurchaseDocumentEntity.DokumentZk.DataWystawieniaObca),
				ForeignDocumentNumber = agentPurchaseDocumentEntity.DokumentZk.NumerObcy,
				NumberKsef = agentPurchaseDocumentEntity.DokumentZk.KsefNumber,
				StatusKsef = agentPurchaseDocumentEntity.DokumentZk.KsefStatus,
				DataWystawieniaKsef = agentPurchaseDocumentEntity.DokumentZk.KsefDate,
				Id = agentPurchaseDocumentEntity.DokumentZk.Id,
				Guid = agentPurchaseDocumentEntity.DokumentZk.Uid,
				Currency = currency,
				ExchangeRate = exchangeRate,
				BaseType = agentPurchaseDocumentEntity.DokumentZk.Charakter,
				Name = agentPurchaseDocumentEntity.DokumentZk.Nazwa,
				DocumentNumber = agentPurchaseDocumentEntity.DokumentZk.Numer,
				OperationDate = ConvertStringToDate(agentPurchaseDocumentEntity.DokumentZk.DataZakupu),
				Value = _isForeignCurrency ? documentPositions.Sum(m => m.Value) : agentPurchaseDocumentEntity.DokumentZk.Netto,
				ValueVat = _isForeignCurrency ? documentPositions.Sum(m => m.ValueVat) : agentPurchaseDocumentEntity.DokumentZk.Vat,
				ValueGross = _isForeignCurrency ? agentPurchaseDocumentEntity.DokumentZk.WartoscWWalucie : agentPurchaseDocumentEntity.DokumentZk.Brutto,
				PaymentDeadline = ConvertStringToDate(agentPurchaseDocumentEntity.DokumentZk.Rozrachunek.Termin),
				TaxpayerRegistry = 1,
				VoluntarySplitPayment = agentPurchaseDocumentEntity.DokumentZk.Dmpp,
				SplitPayment = agentPurchaseDocumentEntity.DokumentZk.Mpp == 1,
				ContractorData = new ContractorData
				{
					Name = agentPurchaseDocumentEntity.DokumentZk.DaneKh.KhNazwa,
					Address = new Address
					{
						Street = agentPurchaseDocumentEntity.DokumentZk.DaneKh?.KhUlica ?? "",
						HouseNo = agentPurchaseDocumentEntity.DokumentZk.DaneKh?.KhDomu ?? "",
						ApartmentNo = agentPurchaseDocumentEntity.DokumentZk.DaneKh?.KhLokal ?? "",
						PostalCode = agentPurchaseDocumentEntity.DokumentZk.DaneKh?.KhKodPocz ?? "",
						Place = agentPurchaseDocumentEntity.DokumentZk.DaneKh?.KhMiasto ?? "",
						Country = agentPurchaseDocumentEntity.DokumentZk.DaneKh.Kraj?.Symbol ?? ""
					},
					Nip = agentPurchaseDocumentEntity.DokumentZk.DaneKh?.KhNip ?? "",
				},
				ReceiverData = new ContractorData
				{
					Name = agentPurchaseDocumentEntity.DokumentZk.DaneOd?.KhNazwa ?? "",
					Address = new Address
					{
						Street = agentPurchaseDocumentEntity.DokumentZk.DaneOd?.KhUlica ?? "",
						HouseNo = agentPurchaseDocumentEntity.DokumentZk.DaneOd?.KhDomu ?? "",
						ApartmentNo = agentPurchaseDocumentEntity.DokumentZk.DaneOd?.KhLokal ?? "",
						PostalCode = agentPurchaseDocumentEntity.DokumentZk.DaneOd?.KhKodPocz ?? "",
						Place = agentPurchaseDocumentEntity.DokumentZk.DaneOd?.KhMiasto ?? "",
						Country = agentPurchaseDocumentEntity.DokumentZk.DaneOd?.Kraj?.Symbol ?? ""
					},
					Nip = agentPurchaseDocumentEntity.DokumentZk.DaneOd?.KhNip ?? "",
				},
				DocumentPositions = documentPositions,
				VatRates = GetVatRates(agentPurchaseDocumentEntity.StawkaVAT, documentPositions),
				Payments = [new Payment { Amount = agentPurchaseDocumentEntity.DokumentZk.Rozrachunek.WartoscRozl }],
				IsIssuedByBuyer = false,
				Description = agentPurchaseDocumentEntity.DokumentZk.Opis
			};
		}

		/// <summary>
		/// Maps source positions one to one in order, and Lp fills both ordinal numbers. For
		/// foreign currency, a price of 10 times a quantity of 3 gives a Value of 30, and VAT and
		/// gross come from the helpers below. For PLN the stored Netto, Vat and Brutto are used. A
		/// null list throws in the loop.
		/// </summary>
		private static System.Collections.Generic.List<SodPosition> GetDocumentPositions(System.Collections.Generic.List<PozycjaDokumentu> pozycjeDokumentu)
		{
			var documentPositions = new System.Collections.Generic.List<SodPosition>();

			foreach (var position in pozycjeDokumentu)
			{
				documentPositions.Add(new SodPosition
				{
					Id = position.Id,
					OrdinalNumber = position.Lp,
					UserOrdinalNumber = position.Lp,
					ProductShortcut = position.Kod,
					Description = position.NazwaDl?.Opis ?? "",
					UnitOfMeasurement = position.JednostkaMiary,
					Price = _isForeignCurrency ? position.CenaWWalucie : position.Cena,
					Quantity = position.Ilosc,
					Value = _isForeignCurrency ? position.CenaWWalucie * position.Ilosc : position.Netto,
					VatRateId = position.StawkaVat.Typ,
					ValueVat = CalculateVatValue(position),
					ValueGross = CalculateGrossValue(position),
				});
			}

			return documentPositions;
		}

		private static System.Collections.Generic.List<VatRate> GetVatRates(
			System.Collections.Generic.List<StawkaVat> vatRates,
			System.Collections.Generic.List<SodPosition> positions)
		{
			var vatRateIdsFromPositions = positions.Select(position => position.VatRateId).ToList();
			// Keeps only the document's StawkaVAT entries whose Typ is used by at least one
			// position, in their source order.
			var calculatedVatRates = vatRates
				.Where(vatRate => vatRateIdsFromPositions.Contains(vatRate.Typ))
				.ToList();
			var documentVatRates = new System.Collections.Generic.List<VatRate>();

			foreach (var vatRate in calculatedVatRates)
			{
				documentVatRates.Add(new VatRate
				{
					Id = vatRate.Typ,
					Code = vatRate.Nazwa
				});
			}

			// Adds each position's amounts to the totals of its rate, so values of 30 and 20 at
			// one rate give that rate a Value of 50. Find takes the first match, so a duplicated
			// Typ collects everything in its first entry. A position whose rate is absent is left
			// out.
			foreach (var position in positions)
			{
				var documentVatRate = documentVatRates.Find(vat => vat.Id == position.VatRateId);

				if (documentVatRate != null)
				{
					documentVatRate.Value += position.Value;
					documentVatRate.ValueGross += position.ValueGross;
					documentVatRate.ValueVat += position.ValueVat;
				}
			}

			return documentVatRates;
		}

		/// <summary>
		/// Wartosc is used as a fraction. A rate of 0.23 on price 10 and quantity 3 gives 6.9 VAT.
		/// A zero or negative rate gives 0.
		/// </summary>
		private static decimal CalculateVatValue(PozycjaDokumentu position)
		{
			var vatPercent = position.StawkaVat.Wartosc > 0 ? position.StawkaVat.Wartosc : 0;
			return _isForeignCurrency ? position.CenaWWalucie * position.Ilosc * vatPercent : position.Vat;
		}

		/// <summary>
		/// The multiplier is 1 + Wartosc, so 0.23 on a net of 30 gives 36.9. A zero or negative
		/// rate leaves the net amount unchanged.
		/// </summary>
		private static decimal CalculateGrossValue(PozycjaDokumentu position)
		{
			var grossMultiplier = position.StawkaVat.Wartosc > 0 ? 1 + position.StawkaVat.Wartosc : 1;
			return _isForeignCurrency
				? position.CenaWWalucie * position.Ilosc * grossMultiplier
				: position.Brutto;
		}

		/// <summary>
		/// Parses using Polish culture formats. Null or empty input gives null, while a non-empty
		/// string that cannot be parsed throws FormatException.
		/// </summary>
		private static DateTime? ConvertStringToDate(string dateString)
		{
			var culture = new System.Globalization.CultureInfo("pl-PL");

			if (!string.IsNullOrEmpty(dateString))
				return DateTime.Parse(dateString, culture);

			return null;
		}
	}
}

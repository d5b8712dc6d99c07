/*
 * Maps products to SodProductDTO records and sends them to SOD Cloud through the eArchive
 * operation service. GetSodProducts loads products by id and maps each one, turning its VAT rate
 * id into a name from the rate list the constructor caches. SendProductToSodCloud wraps the DTOs
 * in SodCloudProductSendOperationArgs, runs the SodCloudProductSend operation, and returns the
 * boolean from its first result. Because the rates are read once, rate changes made after
 * construction are not seen by that instance.
 */
using Newtonsoft.Json;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Tools;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.BusinessLayer.Metadata.Entities.Products;
using PrilaDex.Handel.Core.Interfaces.Repositories.Products;
using PrilaDex.Handel.Interfaces.DTO.Products;
using PrilaDex.Handel.Interfaces.Metadata.Repositories;
using IProductRepository = PrilaDex.Handel.Interfaces.Metadata.Repositories.IProductRepository;
using PrilaDex.Handel.Interfaces.Services.SodCloud;
using Symfonia.PL.Common.eArchive.API.Const;
using Symfonia.PL.Common.eArchive.API.DTO;
using Symfonia.PL.Common.eArchive.API.Interfaces;
using Symfonia.PL.Common.eArchive.DTO;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Product = PrilaDex.Handel.BusinessLayer.Metadata.Entities.Products.Product;

namespace PrilaDex.Handel.ApplicationLayer.Services.EArchive
{
	public class SodCloudProductSendService : ISodCloudProductSendService
	{
		private readonly IeArchiveOperationService _ieArchiveOperationService;
		private readonly IProductRepository _productRepository;
		private readonly IVatRatesRepository _vatRatesRepository;

		private List<VatRate> _vatRates;

		public SodCloudProductSendService(IeArchiveOperationService ieArchiveOperationService,
										  IProductRepository productRepository,
										  IVatRatesRepository vatRatesRepository)
		{
			_ieArchiveOperationService = ieArchiveOperationService;
			_productRepository = productRepository;
			_vatRatesRepository = vatRatesRepository;
			// The rates are loaded eagerly, once per instance, and every MapSodProduct call
			// searches this list instead of querying the repository again.
			_vatRates = _vatRatesRepository.GetAll();
		}

		public async Task<bool> SendProductToSodCloud(IEnumerable<SodProductDTO> sodProductDTOs)
		{
			// Empty input returns false without running the operation.
			if (!sodProductDTOs.Any())
			{
				return false;
			}

			var operationArgs = new SodCloudProductSendOperationArgs(sodProductDTOs);
			// The outcome is the first result's ResultData, unboxed to bool.
			var results = await _ieArchiveOperationService.ExecuteOperationAsync<ExecuteOperationResult, SodCloudProductSendOperationArgs>(EArchiveOperationNames.SodCloudProductSend, operationArgs);
			return (bool)results[0].ResultData;
		}

		public List<SodProductDTO> GetSodProducts(List<int> idsList)
		{
			// Both null and empty input return null rather than an empty list, so callers must
			// check for null.
			if (idsList == null)
			{
				return null;
			}
			if (idsList.Count == 0)
			{
				return null;
			}
			var result = new List<SodProductDTO>();
			// The result gets one entry per product the repository returns, so its length follows
			// the repository and not idsList.
			var products = _productRepository.GetProducts(idsList);
			foreach (var product in products)
			{
				result.Add(MapSodProduct(product));
			}

			return result;
		}

		private SodProductDTO MapSodProduct(Product product)
		{
			// An unknown VatRateId gives an empty name instead of failing; for example, a product
			// with rate id 7 that is missing from the cache maps to "".
			var vatRateName = _vatRates.FirstOrDefault(x => x.Id == product.VatRateId)?.Name ?? "";
			// Code comes from Shortcut, and ProductType is the Subtype number cast to ProductType
			// and converted to its description text.
			var sodProduct = new SodProductDTO
			{
				ProductId = product.Id,
				Code = product.Shortcut,
				Name = product.Name,
				UnitOfMeassure = product.UnitOfMeassure,
				VatRate = vatRateName,
				ProductType = ((ProductType)product.Subtype).GetDescription(),
				PKWiU = product.PKWiU
			};
			return sodProduct;
		}
	}
}

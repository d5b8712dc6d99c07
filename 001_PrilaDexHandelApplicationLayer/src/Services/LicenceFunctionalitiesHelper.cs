/*
 * Decides from the licence whether the number of products has reached its licensed maximum.
 * ProductsLimit looks up the products-limit functionality for the current module licence code and
 * reads the maximum from it. It then compares that maximum with the product count from the
 * repository.
 */
using PrilaDex.Common.Interfaces;
using PrilaDex.Handel.Interfaces;
using PrilaDex.Handel.Interfaces.Metadata.Repositories;
using PrilaDex.Handel.Interfaces.Services;
using PrilaDex.OnlineLicencing.Interfaces;
using PrilaDex.OnlineLicencing.Interfaces.Entities;

namespace PrilaDex.Handel.ApplicationLayer.Services
{
	public class LicenceFunctionalitiesHelper : ILicenceFunctionalitiesHelper
	{
		private readonly IFunctionalitiesService functionalitiesService;
		private readonly IModuleLicenceCodeProvider moduleLicenceCodeProvider;
		private readonly ILicencingManager licencingManager;
		private readonly IProductRepository productRepository;

		public LicenceFunctionalitiesHelper(
            IFunctionalitiesService functionalitiesService, 
            IModuleLicenceCodeProvider moduleLicenceCodeProvider, 
            ILicencingManager licencingManager,
            IProductRepository productRepository
            )
		{
			this.functionalitiesService = functionalitiesService;
			this.moduleLicenceCodeProvider = moduleLicenceCodeProvider;
			this.licencingManager = licencingManager;
			this.productRepository = productRepository;
		}

		/// <summary>
		/// Read from the provider on each access, so the next call picks up a changed code.
		/// </summary>
		private string moduleLicenceCode => moduleLicenceCodeProvider.ModuleLicenceCode;
        
		/// <summary>
		/// hasLimit is true only when the functionality is available, its maximum is non-zero, and
		/// the product count is at or above that maximum. For example, a maximum of 100 with 100
		/// products gives (true, 100), and with 99 products gives (false, 100). limit is 0 when the
		/// functionality is unavailable.
		/// </summary>
		public (bool hasLimit, int limit) ProductsLimit()
		{
			var productsLimit = false;
            var numberOfProducts = 0;

			var functionality =
				functionalitiesService.GetModuleFunctionality(moduleLicenceCode, LicencingConsts.ProductsLimits);

			if (!functionality.IsAvailable())
			{
				productsLimit = false;
			}
			else
			{
				// A missing value becomes 0, which the next check treats as no limit.
				numberOfProducts = functionality.GetIntValueInt(LicencingConsts.MaxNumberOfProducts) ?? 0;
				if (numberOfProducts == 0)
                {
                    productsLimit = false;
                }
                else if (productRepository.GetProductsCount() < numberOfProducts)
                {
                    productsLimit = false;
                }
                else
                {
                    productsLimit = true;
                }
			}

			return (productsLimit, numberOfProducts);
		}

        /// <summary>
        /// Keys for the functionality and for its maximum-product-count setting.
        /// </summary>
        public class LicencingConsts
        {
            public const string ProductsLimits = "Towary_limity";
            public const string MaxNumberOfProducts = "Liczba_towarow";
        }
    }
}

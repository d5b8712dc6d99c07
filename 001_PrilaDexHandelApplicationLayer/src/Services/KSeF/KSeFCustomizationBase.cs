/*
 * Base for KSeF customization services. Its constructor resolves a shared set of services from the
 * factory once and exposes them to derived classes as protected members. It also sets
 * InsertBreakpoint from the customization parameters: in debug mode, calling it breaks into an
 * attached debugger, and otherwise it does nothing.
 */
using PrilaDex.Users.Interfaces.Services;
using Microsoft.Extensions.Logging;
using PrilaDex.Common.Metadata.API.Interfaces;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Repositories;
using System;
using System.Diagnostics;
using PrilaDex.Company.Interfaces.Services;

namespace PrilaDex.Handel.ApplicationLayer.Services.KSeF
{
	/// <summary>
	/// Base class for all customization services
	/// </summary>
	public class KSeFCustomizationBase
	{
		#region Services

		protected readonly IServiceFactory ServiceFactory;
		protected readonly IDatabaseService DatabaseService;
		protected readonly IMetadataDTOFactory MetadataDTOFactory;
		protected readonly ICompanyDataService CompanyDataService;
		protected readonly ILoginService LoginService;

		protected readonly IXFactoryResolver XFactoryResolver;
		/// <summary>
		/// Evaluated on every access rather than cached. It yields null when XFactoryResolver is
		/// null.
		/// </summary>
		protected object XFactory => XFactoryResolver?.GetXFactory();

		#endregion Services

		protected Action InsertBreakpoint { get; }

		public KSeFCustomizationBase(IServiceFactory serviceFactory)
		{
			ServiceFactory = serviceFactory;
			DatabaseService = serviceFactory.Resolve<IDatabaseService>();
			MetadataDTOFactory = serviceFactory.Resolve<IMetadataDTOFactory>();
			CompanyDataService = serviceFactory.Resolve<ICompanyDataService>();
			LoginService = serviceFactory.Resolve<ILoginService>();
			XFactoryResolver = serviceFactory.Resolve<IXFactoryResolver>();

			// A failure while reading the customization parameters is logged and not rethrown, so
			// construction still completes.
			try
			{
				var customizationParams = serviceFactory.Resolve<ICustomizationParamsRepository>().GetCustomizationParams();
				// A null parameters object is handled the same as debug mode being off.
				if (customizationParams?.IsDebugMode == true)
				{
					InsertBreakpoint = () => Debugger.Break();
				}
				else
				{
					InsertBreakpoint = () => { };
				}
			}
			catch (Exception ex)
			{
				var logger = serviceFactory.Resolve<ILogger<KSeFCustomizationBase>>();
				logger?.LogError(ex, ex.Message);
			}
		}
	}
}

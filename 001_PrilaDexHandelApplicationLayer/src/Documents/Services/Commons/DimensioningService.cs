/*
 * Picks a document-kind-specific dimensioning service by matching a document's XPath against five
 * rooted paths, and uses it to copy dimensions onto a document. Each specific service is resolved
 * from the factory on first use and cached in its backing field. The cache is cleared when the
 * user logs off. Documents of any other kind get no service, and the copy calls then do nothing.
 */
using PrilaDex.Users.Interfaces.Services;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Dimensioning.Services;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Services;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons
{
    public class DimensioningService : IDimensioningService
    {
        /// <summary>
        /// Supplies the current user's id to every copy call and raises the log-off event that
        /// empties the cache.
        /// </summary>
        private readonly ILoginService _loginService;

        /// <summary>
        /// Backing fields for the lazily resolved services below; null means either not yet
        /// resolved or cleared by log-off.
        /// </summary>
        private DimensioningHMSPService _serviceHMSP;

        private DimensioningHMZOService _serviceHMZO;

        private DimensioningHMMZService _serviceHMMZ;

        private DimensioningHMZKService _serviceHMZK;

        private DimensioningHMOffersService _serviceHMOffers;

        private readonly IServiceFactory _serviceFactory;

        /// <summary>
        /// Resolves from the factory on first read and keeps the instance until log-off; the next
        /// four properties follow the same pattern.
        /// </summary>
        private DimensioningHMSPService serviceHMSP => _serviceHMSP ?? (_serviceHMSP = _serviceFactory.Resolve<DimensioningHMSPService>());

        private DimensioningHMZOService serviceHMZO => _serviceHMZO ?? (_serviceHMZO = _serviceFactory.Resolve<DimensioningHMZOService>());

        private DimensioningHMMZService serviceHMMZ => _serviceHMMZ ?? (_serviceHMMZ = _serviceFactory.Resolve<DimensioningHMMZService>());

        private DimensioningHMZKService serviceHMZK => _serviceHMZK ?? (_serviceHMZK = _serviceFactory.Resolve<DimensioningHMZKService>());

        private DimensioningHMOffersService serviceHMOffers => _serviceHMOffers ?? (_serviceHMOffers = _serviceFactory.Resolve<DimensioningHMOffersService>());

        public DimensioningService(ILoginService loginService, IServiceFactory serviceFactory)
        {
            _loginService = loginService;
            _serviceFactory = serviceFactory;
            // Subscribing here ties the cache to the login session; without it, services resolved
            // before log-off would be reused afterwards.
            loginService.UserLoggedOff += LoginService_UserLoggedOff;
        }

        private void LoginService_UserLoggedOff(object sender, System.EventArgs e)
        {
            _serviceHMSP = null;
            _serviceHMZO = null;
            _serviceHMMZ = null;
            _serviceHMZK = null;
            _serviceHMOffers = null;
        }

        public void InitDimensionsValues(BaseDocument doc)
        {
            // The document must be a MetadataDTOWrapper or the cast throws; an unmatched kind
            // yields null and the method returns early.
            DimensioningHMService dimensioningHMService = GetDimensioningHMService(((MetadataDTOWrapper)doc).XPath);
            if (dimensioningHMService == null)
            {
                return;
            }

            // Passes 0 and an empty string where CopyDimensionsFromBaseDocument below passes a
            // real source document id.
            dimensioningHMService.CopyDimensionsFromBaseDocument(doc.Id.Value, _loginService.CurrentUser.Id, 0, "");
        }

        public void CopyDimensionsFromBaseDocument(BaseDocument targetDoc, int sourceDocumentId)
        {
            DimensioningHMService dimensioningHMService = GetDimensioningHMService(((MetadataDTOWrapper)targetDoc).XPath);

            if (dimensioningHMService == null)
                return;

            dimensioningHMService.CopyDimensionsFromBaseDocument(targetDoc.Id.Value, _loginService.CurrentUser.Id, sourceDocumentId, "");
        }

        /// <summary>
        /// Exact string comparison against each rooted path, for example a sale document's XPath
        /// selects the HMSP service; any other path, including null, returns null.
        /// </summary>
        public DimensioningHMService GetDimensioningHMService(string xPath)
        {
            if (xPath == XPathExtensions.JoinWithRoot(new object[] { "SaleDocument" }))
            {
                return serviceHMSP;
            }

            if (xPath == XPathExtensions.JoinWithRoot(new object[] { "ForeignOrderDocument" }))
            {
                return serviceHMZO;
            }

            if (xPath == XPathExtensions.JoinWithRoot(new object[] { "InventoryDocument" }))
            {
                return serviceHMMZ;
            }

            if (xPath == XPathExtensions.JoinWithRoot(new object[] { "PurchaseDocument" }))
            {
                return serviceHMZK;
            }

            if (xPath == XPathExtensions.JoinWithRoot(new object[] { "OfferDocument" }))
            {
                return serviceHMOffers;
            }

            return null;
        }
    }
}

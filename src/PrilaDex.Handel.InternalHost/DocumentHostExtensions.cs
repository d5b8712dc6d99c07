using PrilaDex.Handel.Interfaces.HmfInterop;
using PrilaDex.Handel.Interfaces.Metadata.DTO;

namespace PrilaDex.Handel.InternalHost
{
    /// <summary>
    /// What a document may hand to the trade host (the HMF program the module runs in).
    /// </summary>
    public static class DocumentHostExtensions
    {
        /// <summary>
        /// A department change is handed to the host's own document window only when the host's object factory
        /// can be had (IXFactoryResolver gives none when the module runs without the host).
        /// </summary>
        public static bool CanUseExternalWindowByDepartmentIdChange(this BaseDocument document)
        {
            return document.ServiceFactory?.Resolve<IXFactoryResolver>()?.GetXFactory() != null;
        }
    }
}

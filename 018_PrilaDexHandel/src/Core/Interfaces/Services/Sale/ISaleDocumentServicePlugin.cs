using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.Interfaces.DTO.Sale;

namespace PrilaDex.Handel.Core.Interfaces.Services.Sale
{
    /// <summary>
    /// Hooks called at document save and issue; the parameter name comes from foreign orders, but
    /// the type is any ISaleDocumentDTO.
    /// </summary>
    public interface ISaleDocumentServicePlugin
    {
        /// <summary>
        /// Zdarzenie wywoływane przed zapisaniem dokumentu.
        /// </summary>
        /// <param name="foreignOrderDTO">DTO z danymi zamówienia zagranicznego.</param>
        void BeforeSave(ISaleDocumentDTO foreignOrderDTO);

        /// <summary>
        /// Zdarzenie wywoływane w trakcie zapisywania dokumentu.
        /// </summary>
        /// <param name="foreignOrderDTO">DTO z danymi zamówienia zagranicznego.</param>
        void Save(ISaleDocumentDTO foreignOrderDTO);

        /// <summary>
        /// Zdarzenie wywoływane przed zatwierdzeniem dokumentu.
        /// </summary>
        /// <param name="orderId">Id dokumentu</param>
        void BeforeIssue(int orderId);

        /// <summary>
        /// Zdarzenie wywoływane po zatwierdzeniu dokumentu.
        /// </summary>
        /// <param name="orderId">Id dokumentu</param>
        void AfterIssue(int orderId);
    }
}

/*
 * Middle level of the resolver chain. It holds the common resolver as BaseResolver and adds
 * document kinds, cash registries, departments, payment forms and their validation, exchange
 * rates, position calculation, corrections and messages. The sale-base and purchase resolvers sit
 * above it.
 */
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons;
using PrilaDex.Handel.Core.Interfaces.Repositories.Contractors;
using PrilaDex.Handel.Interfaces.Repositories;
using PrilaDex.Handel.Interfaces.Repositories.Departments;
using PrilaDex.Handel.Interfaces.Services;
using PrilaDex.Handel.Interfaces.Services.Documents;
using System.Windows;
using Unity;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services
{
    public interface ITradeBaseDocumentDataOperationsResolver
    {
        IBaseDocumentDataOperationsResolver BaseResolver { get; }

        IDocumentsKindsRepository DocumentsKindsRepository { get; }

        ICashRegistryRepository CashRegistryRepository { get; }

        IDepartmentRepository DepartmentRepository { get; }

        IPaymentFormRepository PaymentFormsRepository { get; }

        IPaymentRegistryValidationServiceWithGUI PaymentRegistryValidationService { get; }

        IExchangeRateGetterAndSetterService ExchangeRateGetterAndSetterService { get; }

        ISalePositionCalculationService SalePositionCalculationService { get; }

        /// <summary>
        /// The sale document resolver exposes this same interface type under the name
        /// SaleDocumentCorrectionService.
        /// </summary>
        ISaleDocumentCorrectionService CorrectionDocService { get; }

        IShowMessage ShowMessage { get; }

        IPopupUIService PopupUIService { get; }

        ITradeBasePositionCalculationService TradeBasePositionCalculationService { get; }
    }
}

using PrilaDex.Manufacturing.Integration.Model;
using PrilaDex.Manufacturing.Integration.Model.Reservation;
using PrilaDex.Manufacturing.Integration.Utils;
using PrilaDex.Manufacturing.Integration.Utils.Result;

namespace PrilaDex.Manufacturing.Integration.Services
{
    /// <summary>The forms in which the manufacturing core (008) and its forms call the integration.</summary>
    public partial class IntegrationService
    {
        /// <summary>
        /// Income (PW) document with the company's default country of origin of the new deliveries.
        /// The automation record that CreateIncomeDocument fills has no field for it, so the
        /// deliveries keep Handel's own default.
        /// </summary>
        public IResult CreateIncomeDocument(string connectionString, InventoryDocument inventoryDocument, int orderId, string orderNumber, DocumentNumberInfo documentNumberInfo, string module, bool bufor, string deliveryName, int isTrash, string description, int receiptGroup, string countryOfOrigin)
        {
            return CreateIncomeDocument(connectionString, inventoryDocument, orderId, orderNumber, documentNumberInfo, module, bufor, deliveryName, isTrash, description, receiptGroup);
        }

        /// <summary>Reservation for a sales-order line; the reservation goes through the automation, the connection string names the company.</summary>
        public IResult CreateOrUpdateResrvation(string connectionString, ReservationDocument reservationDocument, int idRz = -1)
        {
            return CreateOrUpdateResrvation(reservationDocument, idRz);
        }
    }
}

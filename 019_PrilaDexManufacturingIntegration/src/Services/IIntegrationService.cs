/*
 * Declares the operations callers use to work with HMF. These cover starting, showing, killing and
 * closing it, opening and closing a firm, and getting and setting its API objects. The interface
 * also creates income, issue, correction and MM inventory documents, maintains reservations, and
 * offers quantity helpers. Most operations report their outcome through IResult rather than a
 * plain value. State such as the HMI process id, lock id and last responding time is exposed as
 * settable properties shared with callers.
 */
using System;
using System.Collections.Generic;
using PrilaDex.Manufacturing.Integration.Model;
using PrilaDex.Manufacturing.Integration.Model.Reservation;
using PrilaDex.Manufacturing.Integration.Utils;
using PrilaDex.Manufacturing.Integration.Utils.Result;

namespace PrilaDex.Manufacturing.Integration.Services
{
    public interface IIntegrationService
    {     
        bool IsIntegrationWorking { get; }

        int? HMIProcessId { get; set; }

        int AppSysLockId { get; set; }

        DateTime LastResponding { get; set; }
        
        IResult UpdateReservation(int idRz, ReservationDelivery reservationDelivery);

        /// <summary>
        /// idRz defaults to -1 when the caller leaves it out.
        /// </summary>
        IResult CreateOrUpdateResrvation(ReservationDocument reservationDocument, int idRz = -1);
        IResult CloseFirm();
        IResult CloseHmf();
        /// <summary>
        /// Each Create...Document call takes a connection string and an InventoryDocument. bufor
        /// defaults to false and description to empty, and isTrash and receiptGroup, where present,
        /// default to 0.
        /// </summary>
        IResult CreateIncomeCorrectionDocument(string connectionString, InventoryDocument inventoryDocument, int orderId, string module, string orderNumber, int correctionToId, bool bufor = false, int isTrash = 0, string description = "");
        IResult CreateIncomeDocument(string connectionString, InventoryDocument inventoryDocument, int orderId, string orderNumber, DocumentNumberInfo documentNumberInfo, string module, bool bufor = false, string deliveryName = null, int isTrash = 0, string description = "", int receiptGroup = 0);
        IResult CreateIssueCorrectionDocument(string connectionString, InventoryDocument inventoryDocument, int orderId, string module, string orderNumber, int correctionToId, bool bufor = false, string description = "");
        IResult CreateIssueDocument(string connectionString, InventoryDocument inventoryDocument, int orderId, string orderNumber, string module, bool bufor = false, int isTrash = 0, string description = "", int receiptGroup = 0);
        /// <summary>
        /// The MM variant takes a destination site code and a getRelatedMM callback from int to int
        /// instead of order details.
        /// </summary>
        IResult CreateMMDocument(string connectionString, InventoryDocument inventoryDocument, string module, string destinationSiteCode, Func<int, int> getRelatedMM, bool bufor = false);
        /// <summary>
        /// The API objects are typed as object, so callers must cast them. SetApiXFactory takes
        /// both back in.
        /// </summary>
        object GetApiXFactory();
        object GetApiAppliaction();
        void SetApiXFactory(object xFactory, object application);
        decimal GetPositionQTY(int docId, int position);
        /// <summary>
        /// The first argument is untyped. The quantity is passed with input and output unit
        /// strings.
        /// </summary>
        decimal GetQuantity(object tw, decimal inQuantity, string inUoM, string OutUoM);
        IResult GetXFactory();
        IResult InitalizeHMF(bool visibilty);
        IResult OpenFirm(string server, string database, string login, string password);
        void SetHmfVisiblity(bool visibilityFlag);
        /// <summary>
        /// Takes a decimal quantity and returns a list of doubles.
        /// </summary>
        List<double> SplitNumberToArray(decimal positionQuantity);
        bool KillHMF();
    }
}

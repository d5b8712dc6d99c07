namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    #region Namespace Imports
    using PrilaDex.Common.Metadata.API.Services;
    using System;
    using System.Collections.Generic;
    #endregion

    /// <summary>
    /// Complex type <b>BasePositionDetailLight</b>.
    /// </summary>
    public class BasePositionDetailLight : LightDataRow
    {
        #region Public Properties

        /// <summary>
        /// Supporting Node(PositionDocumentType Type) >> Supporting Node(Trade Document Type) >> TradeDocumentType Enum << Supporting Node(Trade Document Type) << Supporting Node(PositionDocumentType Type) << PositionDocumentType Enum.
        /// </summary>
        /// <value>Numer rodzaju pozycji dokumentu.</value>
        public int PositionDocumentType { get; set; }

        /// <summary>
        /// Shortcut has no documentation of its own. It is the second entry in LocalProps, so a
        /// rename must be made in that string too, or the listed name will no longer match any
        /// property.
        /// </summary>
        public string Shortcut { get; set; }

        /// <summary>
        /// Name is also listed in LocalProps by its literal name, and the two must stay in step.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Product(Node ID) >> Product(NodeId).
        /// </summary>
        /// <value>Identyfikator produktu.</value>
        public int ProductId { get; set; }

        /// <summary>
        /// PositionId.
        /// </summary>
        /// <value>Identyfikator pozycji.</value>
        public int PositionId { get; set; }

        /// <summary>
        /// PositionNodeId.
        /// </summary>
        /// <value>Identyfikator pozycji tworzącej uchwyt informacji.</value>
        public int PositionNodeId { get; set; }

        /// <summary>
        /// DocumentDepartmentId.
        /// </summary>
        /// <value>Identyfkator wydziału dokumentu.</value>
        public int DocumentDepartmentId { get; set; }

        /// <summary>
        /// IsCreatedFromForeignOrder.
        /// </summary>
        /// <value>Określa, czy pozycja została utworzona na podstawie zewnętrznego zamówienia. </value>
        public bool IsCreatedFromForeignOrder { get; set; }

        /// <summary>
        /// HasSettelmentDeliveryReservation.
        /// </summary>
        /// <value>Określa, czy pozycja ma rezerwację dostawy rozrachunkowej lub rezerwację dostawy do uwzględnionura wału powierzonego.</value>
        public bool HasSettelmentDeliveryReservation { get; set; }

        /// <summary>
        /// IsForeignOrderPosition.
        /// </summary>
        /// <value>Określa, czy pozycja jest pozycją zewnętrzengo zamówienia.</value>
        public bool IsForeignOrderPosition { get; set; }

        /// <summary>
        /// IsInventoryPosition.
        /// </summary>
        /// <value>Określa, czy pozycja jest pozycją powiązaną z inwentaryzacją.</value>
        public bool IsInventoryPosition { get; set; }

        /// <summary>
        /// HasRelatedTradeDocuments.
        /// </summary>
        /// <value>Określa, czy pozycja ma powiązane dokumenty handlowe.</value>
        public bool HasRelatedTradeDocuments { get; set; }

        /// <summary>
        /// ReservationType.
        /// </summary>
        /// <value>Numer rodzaju rezerwacji.</value>
        public int ReservationType { get; set; }

        /// <summary>
        /// SettlementMethod is held as text, unlike ReservationType and PositionDocumentType, which
        /// are numbers. In LocalProps it sits between ReservationType and EvidenceUnitOfMeasurment,
        /// so that string must follow any rename.
        /// </summary>
        public string SettlementMethod { get; set; }

        /// <summary>
        /// Evidence Unit of Measurment.
        /// </summary>
        /// <value>Symbol ewidencyjnej jednostki miary.</value>
        public string EvidenceUnitOfMeasurment { get; set; }

        /// <summary>
        /// Sales Units. Stores & Deliveries >> Unit Of Measurment.
        /// </summary>
        /// <value>Symbol jednostki miary sprzedaży.</value>
        public string UnitOfMeasurment { get; set; }

        /// <summary>
        /// ConversionFactorUoM.
        /// </summary>
        /// <value>Współczynnik przeliczenia jednostki miary.</value>
        public decimal ConversionFactorUoM { get; set; }

        /// <summary>
        /// PositionQuantity.
        /// </summary>
        /// <value>Ilość w pozycji dokumentu.</value>
        public decimal PositionQuantity { get; set; }

        /// <summary>
        /// IsSet.
        /// </summary>
        /// <value>Określa, czy pozycja zawiera skompletowane produkty, które nie mogą być edytowane.</value>
        public bool IsSet { get; set; }

        /// <summary>
        /// NoEditOfSet.
        /// </summary>
        /// <value>Określa, czy pozycja jest skompletowaniem, które nie może być edytowane.</value>
        public bool NoEditOfSet { get; set; }

        /// <summary>
        /// DocumentOperationDate.
        /// </summary>
        /// <value>Data dokumentu.</value>
        public DateTime DocumentOperationDate { get; set; }

        /// <summary>
        /// IsIssued.
        /// </summary>
        /// <value>Określa, czy pozycja ma wykonane wydania.</value>
        public bool IsIssued { get; set; }

        /// <summary>
        /// Reservations.
        /// </summary>
        /// <value>Rezerwacje.</value>
        public List<ReservationLight> Reservations { get; set; }

        /// <summary>
        /// ReservationsDelivery.
        /// </summary>
        /// <value>Rezerwacje dostaw.</value>
        public List<ReservationDeliveryLight> ReservationsDelivery { get; set; }

        /// <summary>
        /// Releases.
        /// </summary>
        /// <value>Wydania.</value>
        public List<ReleaseLight> Releases { get; set; }

        /// <summary>
        /// ReleasesDelivery.
        /// </summary>
        /// <value>Wydania dostaw.</value>
        public List<ReleaseDeliveryLight> ReleasesDelivery { get; set; }

        /// <summary>
        /// Realizations.
        /// </summary>
        /// <value>Odpisy.</value>
        public List<BasePositionDetailRealizationLight> Realizations { get; set; }

        #endregion
        #region Public static Properties

        /// <summary>
        /// Static props.
        /// </summary>
        /// <value>Static props</value>
        public new static string[] Props
        {
            // This returns the shared LocalProps array itself, not a copy, so any write into it is
            // seen by every later caller. Props and LocalProps are declared with new, so they hide
            // rather than override any inherited LightDataRow members, and a lookup through
            // LightDataRow.Props does not reach this list. The list holds the scalar properties in
            // declaration order. The five lists (Reservations, ReservationsDelivery, Releases,
            // ReleasesDelivery, Realizations) are not in it.
            get { return LocalProps; }
        }

        #endregion

        /// <summary>
        /// Static props.
        /// </summary>
        protected new static readonly string[] LocalProps = new string[] { "PositionDocumentType", "Shortcut", "Name", "ProductId", "PositionId", "PositionNodeId", "DocumentDepartmentId", "IsCreatedFromForeignOrder", "HasSettelmentDeliveryReservation", "IsForeignOrderPosition", "IsInventoryPosition", "HasRelatedTradeDocuments", "ReservationType", "SettlementMethod", "EvidenceUnitOfMeasurment", "UnitOfMeasurment", "ConversionFactorUoM", "PositionQuantity", "IsSet", "NoEditOfSet", "DocumentOperationDate", "IsIssued" };
    }
}

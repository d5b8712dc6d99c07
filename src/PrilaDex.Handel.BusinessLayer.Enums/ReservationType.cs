// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.BusinessLayer.Enums
{
    /// <summary>
    /// A document's or position's reservation type (ReservationType field), with the ids of the 017
    /// dictionary "ReservationTypes": 0 no reservation, 1 quantitative (warehouse rows),
    /// 2 with the deliveries indicated (delivery rows). The callers' other names are the same values
    /// (reached by using aliases as ProductReservationType, SalePositionReservationType,
    /// ReservationTypeEnum and ReservationTypes).
    /// </summary>
    public enum ReservationType
    {
        None = 0,
        NotReserved = None,
        NotReservation = None,
        NoReservation = None,
        NONE = None,
        ReservNone = None,
        FromStock = None,

        Quantitative = 1,
        QuantitativeReservation = Quantitative,
        Ammount = Quantitative,
        SalesReservation = Quantitative,
        FromInventory = Quantitative,

        WithDeliveriesIndication = 2,
        LotOrSeria = WithDeliveriesIndication,
        Deliveries = WithDeliveriesIndication,
        DeliveryReservation = WithDeliveriesIndication,
        FromDelivery = WithDeliveriesIndication
    }
}

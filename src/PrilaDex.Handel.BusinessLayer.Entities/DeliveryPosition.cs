// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.BusinessLayer.Entities
{
    public class DeliveryPosition
    {
        public string Kod { get; set; }
        public int IdTw { get; set; }
        public DateTime Data { get; set; }
        public int Id { get; set; }
    }
}

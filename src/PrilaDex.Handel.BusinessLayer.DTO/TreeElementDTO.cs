// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.BusinessLayer.DTO
{
    public class TreeElementDTO
    {
        public int Id { get; set; }
        public short Flag { get; set; }
        public int SubType { get; set; }
        public short Type { get; set; }
        public int? SuperId { get; set; }
        public int Root { get; set; }
        public string SubFolder { get; set; }
        public string Content { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public int Base { get; set; }
        public int Client { get; set; }
        public double Value { get; set; }
        public int Long1 { get; set; }
        public int Long2 { get; set; }
        public string Data1 { get; set; }
        public string Data2 { get; set; }
    }
}

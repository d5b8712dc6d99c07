/*
 * Address and party data of an FA(3) invoice, with the party taking its nested identification and
 * contact types from PodmiotV3Base.
 */
using System.Collections.Generic;
using Symfonia.PL.Common.eArchive.DTO.FA3.PodmiotToV3;

namespace Symfonia.PL.Common.eArchive.DTO.FA3
{
    /// <summary>An address in an FA(3) invoice.</summary>
    public class AdresV3
    {
        public string KodKraju { get; set; }
        public string AdresL1 { get; set; }
        public string GLN { get; set; }
    }

    /// <summary>A party (seller, buyer) of an FA(3) invoice.</summary>
    public class PodmiotV3 : PodmiotV3Base
    {
        public string PrefixPodatnika { get; set; }
        public string NrEORI { get; set; }
        public TDaneIdentyfikacyjneV3 DaneIdentyfikacyjne { get; set; }
        public AdresV3 Adres { get; set; }
        public AdresV3 AdresKoresp { get; set; }
        /// <summary>
        /// Starts as an empty list, so contacts can be added without a null check; the other
        /// reference members start null.
        /// </summary>
        public List<TDaneKontaktoweV3> DaneKontaktowe { get; set; } = new List<TDaneKontaktoweV3>();
        public TStatusPodatnikaV3 StatusPodatnika { get; set; }
        public string NrKlienta { get; set; }
        public bool JST { get; set; }
        public bool GV { get; set; }
    }
}

using System;

namespace Symfonia.PL.Common.eArchive.DTO.FA3
{
    /// <summary>
    /// The base of a party of an FA(3) invoice: its identification and contact types, reached as
    /// PodmiotV3Base.X or, through the derived party, PodmiotV3.X.
    /// </summary>
    [Serializable]
    public abstract class PodmiotV3Base
    {
        /// <summary>Identification of a party of an FA(3) invoice.</summary>
        [Serializable]
        public class TDaneIdentyfikacyjneV3
        {
            public string NIP { get; set; }
            public string PelnaNazwa { get; set; }
            public string KodUe { get; set; }
            public string NrVatUe { get; set; }
            public string KodKraju { get; set; }
            public string NrId { get; set; }
            public bool? BrakId { get; set; }
        }

        /// <summary>Contact data of a party of an FA(3) invoice.</summary>
        [Serializable]
        public class TDaneKontaktoweV3
        {
            public string Email { get; set; }
            public string Telefon { get; set; }
        }
    }
}

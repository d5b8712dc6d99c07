using System;

namespace PrilaDex.JPK.ApplicationLayer.Upload
{
    /// <summary>
    /// Authorisation data that stand in for a signature when a JPK is sent without one: the taxpayer's NIP,
    /// first name, surname and date of birth, and the income of the year before last (the gateway's
    /// podp:DaneAutoryzujace).
    /// </summary>
    [Serializable]
    public class DaneAutoryzujace
    {
        public string NIP { get; set; }
        public string ImiePierwsze { get; set; }
        public string Nazwisko { get; set; }
        public DateTime DataUrodzenia { get; set; }
        public decimal Kwota { get; set; }
    }
}

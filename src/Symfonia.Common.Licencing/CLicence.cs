using System;
using Symfonia.Common.Defs;

namespace Symfonia.Common.Licencing
{
    /// <summary>
    /// A licence as entered or read back from the store (number and activation code). It only holds
    /// the data: it becomes a licence in force only when FLicencing.SaveLicence accepts it.
    /// </summary>
    public class CLicence : ILicence
    {
        public IIdentifier ID { get; set; }
        public string Prefix { get; set; }
        public string LicenceNumber { get; set; }
        public string ActivationCode { get; set; }
        public bool HardKey { get; set; }
        public KindOfLicence Kind { get; set; }
        public int UsersLimit { get; set; }
        public int AppLimit { get; set; }
        public DateTime TimeOut { get; set; }
        public string DataCode { get; set; }
        public bool Przelacznik1 { get; set; }
        public bool Przelacznik2 { get; set; }
        public bool Przelacznik3 { get; set; }
        public bool Przelacznik4 { get; set; }
        public bool Expired => ValidTo.HasValue && ValidTo.Value < DateTime.Today;
        public DateTime? ValidTo { get; set; }
        public string ErrorInfo { get; set; }
    }
}

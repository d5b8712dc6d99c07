// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.BusinessLayer.Entities
{
    /// <summary>One KSeF additional setting (HM.KsefSettings_Additional): which setting, and the values the user chose.</summary>
    public class KsefAdditionalSetting
    {
        public short SettingSelector { get; set; }
        public int? SettingUserValue { get; set; }
        public int? SettingUserValue2 { get; set; }
        public bool SettingBoolUserValue { get; set; }
        public short SettingType { get; set; }
        public string CustomStringUserValue { get; set; }
        public string CustomStringUserValue2 { get; set; }
        public bool IsActive { get; set; }
        public DateTime? SettingDateTimeUserValue { get; set; }
        public int Id { get; set; }
    }
}

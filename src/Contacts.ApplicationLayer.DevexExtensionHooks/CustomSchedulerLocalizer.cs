using DevExpress.XtraScheduler.Localization;

namespace Contacts.ApplicationLayer.DevexExtensionHooks
{
    /// <summary>
    /// The scheduler's Polish texts.
    /// </summary>
    public class CustomSchedulerLocalizer : SchedulerLocalizer
    {
    }
}

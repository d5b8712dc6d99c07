/*
 * Wraps the list of notification profiles. The constructor starts the list empty, so callers can
 * add to it without a null check.
 */
using PrilaDex.PaymentNotificationSender.ViewModel;
using System.Collections.Generic;

namespace PrilaDex.PaymentNotificationSender.Model
{    
    public class NotificationConfig
    {
        public List<NotificationProfile> NotificationProfiles { get; set; }
        public NotificationConfig()
        {
            NotificationProfiles = new List<NotificationProfile>();
        }
    }
}

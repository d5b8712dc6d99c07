/*
 * Contract for the notification service: initialization, profile storage, and building, rendering,
 * storing and sending notifications. By the signatures, settlements from GetSettlements and the
 * int-keyed map from GetSentNotificationsInfo both feed GetNotifications, alongside a profile and
 * the config. GenerateMessage fills a notification using the register bank accounts, and
 * SendMessage reports success as a bool.
 */
using PrilaDex.PaymentNotificationSender.Model;
using System;
using System.Collections.Generic;
using System.Data;

namespace PrilaDex.PaymentNotificationSender.Interfaces
{
    public interface IPaymentNotificationService
    {
        bool IsInitialized { get; set; }

        bool InitializeDataObjects();

        /// <summary>
        /// oldProfile is optional and defaults to null when only the new profile is passed.
        /// </summary>
        bool SaveProfile(NotificationProfile newProfile, NotificationProfile oldProfile = null);

        NotificationConfig GetNotificationConfig();
        List<NotificationProfile> GetProfiles();

        bool DeleteProfile(NotificationProfile p);

        void SaveTemplateToFile(string fileName, string content);

        DataTable GetSettlements(int userId);

        Dictionary<int, List<NotificationProfile>> GetSentNotificationsInfo(IEnumerable<NotificationProfile> profiles, DataTable settlements);

        List<Notification> GetNotifications(NotificationProfile p, DataTable settlements, Dictionary<int, List<NotificationProfile>> sentNotifications, NotificationConfig notificationConfig);
        
        List<Notification> GetNotificationHistory(NotificationProfile p, DateTime startDate, DateTime endDate, int userId);

        Dictionary<string, string> GetRegisterBankAccounts();

        void GenerateMessage(Notification n, Dictionary<string, string> registerBankAccounts);

        void SaveToRepository(Notification n);

        bool CheckSMTPEmailConfiguration();

        bool SendMessage(Notification n);
    }
}

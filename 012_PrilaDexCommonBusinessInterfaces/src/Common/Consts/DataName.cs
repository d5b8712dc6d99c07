/*
 * Names the kinds of business data as string constants, each equal to its own identifier, so they
 * can be passed wherever data is identified by text.
 */
namespace PrilaDex.Common.Business.Interfaces.Common.Consts
{
    public static class DataName
    {
        public const string Contractor = "Contractor";

        public const string Employee = "Employee";

        public const string Address = "Address";

        public const string Contact = "Contact";

        public const string BankAccount = "BankAccount";

        public const string Attachment = "Attachment";

        /// <summary>
        /// Same value as ContactPersonsModuleConsts.DataName.
        /// </summary>
        public const string ContactPerson = "ContactPerson";

        public const string ContactDetails = "ContactDetails";

        public const string SchedulerActivity = "SchedulerActivity";

        public const string ContactPersonDocumentTypes = "ContactPersonDocumentTypes";

    }
}

/*
 * Permission keys for contact person functions. Each value is a single-quoted JSON-like object
 * that maps two product keys to a permission code.
 */
namespace PrilaDex.Common.Business.Interfaces.ContactPersons.Permissions
{
    /// <summary>
    /// Uprawnienia do funkcji
    /// </summary>
    public static class ContactPersonOperations
    {
        /// <summary>
        /// Shares its first-key code with AccessToAllContacts but has a different second-key code.
        /// </summary>
        public const string ModulePermission = @"{'Symfonia':'1000','SymfoniaERP':'366F1C71-45E3-44F4-AD21-3208913D281E'}";
        public const string AccessToAllContacts = @"{'Symfonia':'1000','SymfoniaERP':'CMF1000'}";
        public const string AccessToAllCallendars = @"{'Symfonia':'1010','SymfoniaERP':'CMF1010'}";
        public const string AccessToAllEvents = @"{'Symfonia':'1020','SymfoniaERP':'CMF1020'}";
        
        public const string ExportContactsList = @"{'Symfonia':'1030','SymfoniaERP':'CMF1030'}";
        public const string EditAllInCallendar = @"{'Symfonia':'1050','SymfoniaERP':'CMF1050'}";
        /// <summary>
        /// As with ModulePermission, the second-key code here is a Guid-form string rather than a
        /// short code.
        /// </summary>
        public const string DataAnonimization = @"{'Symfonia':'1312','SymfoniaERP':'ab85accf-79c2-4d58-9a8c-95efd1fc9eea'}";
    }
}

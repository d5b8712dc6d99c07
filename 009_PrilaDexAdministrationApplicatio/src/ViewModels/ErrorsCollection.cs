/*
 * Holds one boolean error flag for each of six input fields: backup name, password, server
 * address, database name, administrator name and user name.
 */
using System.Diagnostics.CodeAnalysis;
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;

namespace PrilaDex.Administration.ApplicationLayer.ViewModels
{
   [ExcludeFromCodeCoverage]
    class ErrorsCollection
    {
        public bool BackupNameError { get; set; }
        public bool PassError { get; set; }
        public bool ServerAddressError { get; set; }
        public bool DbNameError { get; set; }
        public bool AdminNameError { get; set; }
        public bool UserNameError { get; set; }
    }
}

/*
 * Carries the endpoint, credentials and application code the worker needs to open a session with
 * the archive service.
 */
using PrilaDex.Common.Business;

namespace PrilaDex.BackupOnline.Service
{
    public struct OnlineBackupServiceParameters
    {
        public string APIEndpoint { get; set; }
        public string User { get; set; }
        public string Password { get; set; }
        public string AppCode { get; set; }
    }
}

/*
 * Captures details of the machine, user, runtime and operating system, plus process ids, at the
 * moment it is constructed.
 */
using System;
using System.Diagnostics;

namespace PrilaDex.Manufacturing.Integration.Model
{
    /// <summary>
    /// Has no access modifier, so only code in the same assembly can use it.
    /// </summary>
    class UserWorkstationInfo
    {
        public string MachineName { get; set; }
        public string UserName { get; set; }
        public string UserDomainName { get; set; }
        public bool UserInteractive { get; set; }
        public bool Is64BitOperatingSystem { get; set; }
        public string Version { get; set; }
        public string Platform { get; set; }
        public string OSVersion { get; set; }
        public string OSStringVersion { get; set; }
        public int AppProcessId { get; set; }
        public int? HMIProcessId { get; set; }

        /// <summary>
        /// Every value is read once here, so later changes on the machine are not reflected. The
        /// hmiProcessId argument is stored as given, null included.
        /// </summary>
        public UserWorkstationInfo(int? hmiProcessId)
        {
            MachineName = Environment.MachineName;
            UserName = Environment.UserName;
            UserDomainName = Environment.UserDomainName;
            UserInteractive = Environment.UserInteractive;
            Is64BitOperatingSystem = Environment.Is64BitOperatingSystem;
            Version = Environment.Version.ToString();
            Platform = Environment.OSVersion.Platform.ToString();
            OSVersion = Environment.OSVersion.Version.ToString();
            OSStringVersion = Environment.OSVersion.VersionString;
            // This is the process id of the running application itself, unlike HMIProcessId, which
            // comes from the caller.
            AppProcessId = Process.GetCurrentProcess().Id;
            HMIProcessId = hmiProcessId;
        }
    }
}

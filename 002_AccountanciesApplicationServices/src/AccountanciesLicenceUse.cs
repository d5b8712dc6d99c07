/*
 * Supplies a fixed module name, licence prefix and right identifier through the read-only
 * IModuleLicenceUse properties, each taken straight from a field initializer.
 */
using System;
using PrilaDex.LicenceUse.Interfaces;

namespace Accountancies.ApplicationServices
{
    public class AccountanciesLicenceUse : IModuleLicenceUse
    {
        private string _ModuleName = "Asystent";
        private string _LicencePrefix = "ACC270";
        private Guid _RightGuid = Guid.Empty;

        public string LicencePrefix
        {
            get { return _LicencePrefix; }
        }

        public string ModuleName
        {
            get { return _ModuleName; }
        }

        public Guid RightGuid
        {
            get { return _RightGuid; }
        }

    }
}

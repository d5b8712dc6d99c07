/*
 * Event arguments that carry a company list service in Info. The parameterless constructor leaves
 * Info null until it is assigned.
 */
using System;

namespace PrilaDex.Administration.ApplicationLayer
{
    public class DisconnectCompanyEventArgs : EventArgs
    {
        public DisconnectCompanyEventArgs()
        {
        }

        public DisconnectCompanyEventArgs(Services.CompanyListService info)
        {
            Info = info;
        }

        public Services.CompanyListService Info
        {
            get;
            set;
        }
    }
}

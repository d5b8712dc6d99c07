// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
using PrilaDex.Handel.BusinessLayer.Entities;
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.BusinessLayer.Interfaces.Navigators
{
    public interface IContractorsNavigator
    {
        Contractor GetContractor(int id);
        Contractor GetContractorByShortcut(string shortcut);
    }
}

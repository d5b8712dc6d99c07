/*
 * Declares read-only flags: whether a newer web control is available and whether it is used.
 */
using PrilaDex.Common.Interfaces;
using System.Linq;
using System;

namespace PrilaDex.Common.Interfaces
{
    public interface IWebControlPreferenceService
    {
        bool IsNewVersionAvailable { get; }
        bool UseNewVersion { get; }
    }
}

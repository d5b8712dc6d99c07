/*
 * Licensing data for a secureable item: the version, the licence, an app limit multiplier with its
 * description, and a components description.
 */
using System;

namespace PrilaDex
{
    public interface ILicensingInfo : ISecureableItem
    {
        string GetLicenceComponentsDescription();
        string Version { get; }
        string Licence { get; }
        int LicenceAppLimitMultiplier { get; }
        string LicenceAppLimitDescription { get; }
    }
}

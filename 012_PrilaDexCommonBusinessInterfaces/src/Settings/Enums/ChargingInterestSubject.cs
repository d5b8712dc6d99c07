/*
 * Who pays the interest, a company or a natural person. Company is 0, so it is the enum's default
 * value.
 */
using System;
using System.ComponentModel;

namespace PrilaDex.Common.Business.Interfaces.Settings.Enums
{
    [Flags]
    public enum ChargingInterestSubject
    {
        [Description("Odsetki dla firm")]
        Company = 0,

        [Description("Odsetki dla osób fizycznych")]
        NaturalPerson = 1
    }
}

using System;
using Symfonia.Common.Defs;

namespace PrilaDex.Common.Tools
{
    /// <summary>
    /// The bounds of a date range that is open on one side: the company data's validity and the like
    /// are read from the core's tables, so the open bounds are the core's (SCTDateTime).
    /// </summary>
    public static class CommonDateTime
    {
        public static readonly DateTime MinValue = SCTDateTime.MinValue;

        public static readonly DateTime MaxValue = SCTDateTime.MaxValue;
    }
}

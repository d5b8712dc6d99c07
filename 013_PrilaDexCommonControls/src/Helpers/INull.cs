/*
 * Lets implementers report a declared type through one read-only property.
 */
using System;

namespace PrilaDex.Common.Controls.Helpers
{
    public interface INull
    {
        Type DeclaredType { get; }
    }
}

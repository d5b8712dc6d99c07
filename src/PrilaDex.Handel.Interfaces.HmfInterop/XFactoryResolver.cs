using System;

namespace PrilaDex.Handel.Interfaces.HmfInterop
{
    /// <summary>
    /// Stand-in for the trade program's XFactory (its automation object, handed out by the host
    /// program that runs these parts inside it, which is not here): asking for it says so.
    /// </summary>
    public class XFactoryResolver : IXFactoryResolver
    {
        public object GetXFactory() =>
            throw new NotSupportedException("Obiekt XFactory udostępnia program handlowy, którego tu nie ma.");
    }
}

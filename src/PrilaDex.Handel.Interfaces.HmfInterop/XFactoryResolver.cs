namespace PrilaDex.Handel.Interfaces.HmfInterop
{
    /// <summary>
    /// Stand-in for the trade program's XFactory (its automation object, handed out by the host
    /// program that runs these parts inside it, which is not here): there is none, as the callers that
    /// check for it (001's document handlers and AMBasic scripts) expect outside that program.
    /// </summary>
    public class XFactoryResolver : IXFactoryResolver
    {
        public object GetXFactory() => null;
    }
}

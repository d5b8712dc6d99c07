namespace PrilaDex.FK.Api.DAL.ITG
{
    /// <summary>
    /// The accounting program's COM session (MXDokFKForte.ITG) that documents and account
    /// lookups open on; made on first use and kept for the program's run.
    /// </summary>
    public class ITGInitializer
    {
        private MXDokFKForte.ITG itg;

        public MXDokFKForte.ITG ITG => itg ?? (itg = new MXDokFKForte.ITG());
    }
}

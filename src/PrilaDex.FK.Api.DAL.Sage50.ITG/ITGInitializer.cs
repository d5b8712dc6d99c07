namespace PrilaDex.FK.Api.DAL.Sage50.ITG
{
    /// <summary>
    /// The accounting program's COM session (MXDokSage50.ITG) that documents and account
    /// lookups open on; made on first use and kept for the program's run.
    /// </summary>
    public class ITGInitializer
    {
        private MXDokSage50.ITG itg;

        public MXDokSage50.ITG ITG => itg ?? (itg = new MXDokSage50.ITG());
    }
}

/*
 * Holds four negative result codes: error codes near -6000 and message codes near -7000.
 */
namespace PrilaDex.Handel.ApplicationLayer.Documents.Consts
{
    public static class AmBasicReportsConst
    {
        public const int USERPROC_ERR = -6000;
        public const int REPORT_IN_NOT_RUN = -6010;

        public const int USERPROC_MSG = -7000;
        public const int REPORT_NO_RELOAD = -7100;
    }
}

/*
 * Base addresses of the QR service for the test, demo and production environments.
 */
namespace PrilaDex.Common.Business.Interfaces.Ksef
{
    public static class KSeFEnvironmentUris
    {
        public const string TEST = "https://qr-test.ksef.mf.gov.pl";
        public const string DEMO = "https://qr-demo.ksef.mf.gov.pl";
        public const string PRODUCTION = "https://qr.ksef.mf.gov.pl";
    }
}

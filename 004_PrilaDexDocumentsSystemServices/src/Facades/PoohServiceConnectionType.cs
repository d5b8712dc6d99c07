/*
 * Chooses which exchange service environment a connection targets: production, staging or test.
 */
namespace PrilaDex.DocumentsSystem.Services.Facades
{
    public enum PoohServiceConnectionType
    {
        Production,
        Staging,
        Test
    }
}

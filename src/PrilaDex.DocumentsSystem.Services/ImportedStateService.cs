using Symfonia.Common.Defs;

namespace PrilaDex.DocumentsSystem.Services
{
    /// <summary>
    /// Which client program the documents being imported are marked as imported by: the one an import names for
    /// itself, else this program.
    /// </summary>
    public static class ImportedStateService
    {
        private static string _importingClientId;

        public static string ImportingClientId
        {
            get => _importingClientId ?? FEnvironment.Commons.ClientId;
            set => _importingClientId = value;
        }
    }
}

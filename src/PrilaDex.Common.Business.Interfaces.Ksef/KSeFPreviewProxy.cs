using System;

namespace PrilaDex.Common.Business.Interfaces.Ksef
{
    /// <summary>
    /// Stand-in for the KSeF invoice preview window (a WPF view over the KSeF cloud service, not
    /// here): no preview is ever open, and a request to show or load one says so.
    /// </summary>
    public class KSeFPreviewProxy : IKSeFPreviewProxy
    {
        public bool IsPreviewVisible => false;

        public void Show() => throw NotHere();

        public void Navigate(int id, string documentNumber, Guid ksefGuid) => throw NotHere();

        private static NotSupportedException NotHere() =>
            new NotSupportedException("Podgląd faktury KSeF jest oknem usługi KSeF, której tu nie ma.");
    }
}

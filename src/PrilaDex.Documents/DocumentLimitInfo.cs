namespace PrilaDex.Documents
{
    /// <summary>
    /// State of the electronic documents limit of the licence, handed to those who show it.
    /// </summary>
    public class DocumentLimitInfo
    {
        public DocumentLimitInfo(bool hasLicense, long? limit, long used)
        {
            HasLicense = hasLicense;
            Limit = limit;
            Used = used;
        }

        public bool HasLicense { get; }

        /// <summary>
        /// Number of documents the licence allows; null when it sets no limit.
        /// </summary>
        public long? Limit { get; }

        public long Used { get; }

        public bool HasLimit => Limit.HasValue;

        public long RemainingLimit => HasLimit ? System.Math.Max(0, Limit.Value - Used) : 0;

        /// <summary>
        /// Remaining part of the limit as a fraction (0.25 = 25 %); 0 without a limit.
        /// </summary>
        public double RemainingLimitPercentage => HasLimit && Limit.Value > 0 ? (double)RemainingLimit / Limit.Value : 0;
    }
}

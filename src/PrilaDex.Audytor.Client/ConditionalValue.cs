namespace PrilaDex.Audytor.Client
{
    /// <summary>
    /// A value that may be missing.
    /// </summary>
    public struct ConditionalValue<T>
    {
        public ConditionalValue(bool hasValue, T value)
        {
            HasValue = hasValue;
            Value = value;
        }

        public bool HasValue { get; }

        public T Value { get; }
    }
}

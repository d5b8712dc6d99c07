namespace PrilaDex.Manufacturing.Resources
{
    /// <summary>Names of members the windows bind to (ValueMember "This": the XPO object itself).</summary>
    public static class Methods
    {
        public const string This = "This";
    }
}

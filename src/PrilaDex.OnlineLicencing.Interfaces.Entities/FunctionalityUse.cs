namespace PrilaDex.OnlineLicencing.Interfaces.Entities
{
    /// <summary>
    /// The codes of the functionalities whose use is registered.
    /// </summary>
    public static class FunctionalityUse
    {
        /// <summary>The main functionality of a module.</summary>
        public const string MainFunctionalityCode = "Main";
    }
}

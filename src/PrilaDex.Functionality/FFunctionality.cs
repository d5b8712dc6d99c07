namespace PrilaDex.Functionality
{
    /// <summary>Functionality packs that the program's licence may add.</summary>
    public enum Functionality
    {
        /// <summary>Documents package of the document exchange portal.</summary>
        SMFDocPack,
        /// <summary>Documents package of the portal for the Classic line's full version.</summary>
        PoohKsrDocPack
    }

    /// <summary>Which functionality packs the licence grants.</summary>
    public static class FFunctionality
    {
        /// <summary>
        /// Packs are granted by a verified licence; keys cannot be verified here, so no pack is available.
        /// </summary>
        public static bool IsFunctionalityAvailable(Functionality functionality)
        {
            return false;
        }
    }
}

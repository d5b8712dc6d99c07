namespace PrilaDex.Handel.Interfaces.Services.ExternalPlatform
{
    /// <summary>
    /// Values of a document's TypeExternal: where the document came from. 0 is a document entered by hand
    /// (the other services test TypeExternal against 0 for the same meaning); other values name an external platform.
    /// </summary>
    public static class DocumentTypesExternal
    {
        public const int Manual = 0;
    }
}

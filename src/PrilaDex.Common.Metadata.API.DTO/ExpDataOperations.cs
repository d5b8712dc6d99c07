namespace PrilaDex.Common.Metadata.API.DTO
{
    /// <summary>Names of the operations that the client side of a form runs.</summary>
    public static class ExpDataOperations
    {
        public static class Client
        {
            /// <summary>A record chosen in a linked list is used on the form.</summary>
            public const string Use = "Client.Use";

            /// <summary>The parameter of Use that carries the data of the linked record.</summary>
            public const string UseLinkData = "UseLinkData";
        }
    }
}

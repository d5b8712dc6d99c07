using System;
using System.Runtime.Serialization;

namespace Symfonia.Common.Defs
{
    /// <summary>The data of the current log-on.</summary>
    public static class CurrentLoginData
    {
        /// <summary>The logged user's id, or null when nobody is logged on.</summary>
        public static IIdentifier UserId
        {
            get
            {
                Users.FLoginService.GetCurrentUserIdWithoutLogon(out IIdentifier id);
                return id;
            }
        }
    }

    /// <summary>Object data asked of a cache that does not hold it.</summary>
    [Serializable]
    public class ObjectDataNotFoundInCacheWarning : SCTWarning
    {
        public ObjectDataNotFoundInCacheWarning(Type type, IIdentifier id)
            : base("Brak w pamięci podręcznej danych obiektu {0} o identyfikatorze {1}.", type?.Name, id) { }

        protected ObjectDataNotFoundInCacheWarning(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}

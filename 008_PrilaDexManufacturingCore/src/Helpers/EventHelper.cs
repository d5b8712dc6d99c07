using System;
using System.Reflection;

namespace PrilaDex.Manufacturing.Core.Helpers
{
    public static class EventHelper
    {
        /// <summary>
        /// Klasy które używają w wielu miejscach w kodzie eventu statycznego powinny odpowiednio zadbać o jego wyczyszczenie
        /// po skończeniu pracy na danym okienku (obiekcie/klasie).
        /// </summary>
        /// <param name="eventName"></param>
        /// <param name="ownerClassType"></param>
        public static void ClearInvocationListOnStaticEvent(string eventName, Type ownerClassType)
        {
            // Only public static events are found. An instance event or a wrong name throws
            // ArgumentException.
            EventInfo staticEvtInfo = ownerClassType.GetEvent(eventName, BindingFlags.Public | BindingFlags.Static);
            if (staticEvtInfo != null)
            {
                // A field-like event keeps its subscribers in a private static field with the same
                // name, and setting it to null drops them all at once. Events with their own
                // add/remove accessors have no such field and are left unchanged.
                FieldInfo fi = ownerClassType.GetField(staticEvtInfo.Name, BindingFlags.NonPublic | BindingFlags.Static);
                if (fi != null)
                {
                    fi.SetValue(null, null);
                }
            }
            else
            {
                throw new ArgumentException("Event '" + eventName + "' nie istnieje w '" + ownerClassType.FullName + "'.");
            }
        }
    }
}

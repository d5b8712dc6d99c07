/*
 * Writes one entry to a Windows event log. If the source is not registered yet, it first registers
 * it under the given log. Any exception makes the method return false instead of passing the error
 * on.
 */
using System.Diagnostics;

namespace PrilaDex.Manufacturing.Core.Helpers
{
    public class EventLogHelper
    {
        public static bool WriteToEventLog(string Entry, string AppName = "Produkcja",
              EventLogEntryType EventType = EventLogEntryType.Information,
              string LogName = "Application")
        {
            EventLog objEventLog = new EventLog();
            try
            {
                // Register the App as an Event Source
                if (!EventLog.SourceExists(AppName))
                {
                    // Registration happens only when the source is missing. The write below then
                    // uses the new source.
                    EventLog.CreateEventSource(AppName, LogName);
                }

                objEventLog.Source = AppName;

                objEventLog.WriteEntry(Entry, EventType);
                return true;
            }
            catch
            {
                // Every failure ends here and returns false, including a failure to create the
                // source or to write the entry.
                return false;
            }
        }
    }

}

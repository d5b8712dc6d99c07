using System;
using System.Diagnostics;
using System.IO;
using System.Text;

namespace PrilaDex.Common.Tools
{
    /// <summary>
    /// The base of the services that keep settings as text: converts between the text and streams,
    /// and logs the failures that the services swallow.
    /// </summary>
    public abstract class SettingsService
    {
        /// <summary>The UTF-8 text of the stream (read from its start); empty for null.</summary>
        protected string ConvertStreamToString(MemoryStream stream)
        {
            if (stream == null)
            {
                return string.Empty;
            }

            return Encoding.UTF8.GetString(stream.ToArray());
        }

        /// <summary>A stream at its start holding the UTF-8 text.</summary>
        protected MemoryStream ConvertStringToStream(string text)
        {
            return new MemoryStream(Encoding.UTF8.GetBytes(text ?? string.Empty));
        }

        /// <summary>Writes the failures of the settings services to the trace.</summary>
        protected static class Logger
        {
            public static void LogError(Exception exception, string message)
            {
                Trace.TraceError("{0}{1}{2}", message, Environment.NewLine, exception);
            }
        }
    }
}

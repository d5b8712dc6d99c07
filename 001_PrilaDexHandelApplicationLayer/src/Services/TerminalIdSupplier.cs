/*
 * Supplies a per-process number built from the clock and the process id. It is computed on first
 * read and kept in a static field, and a result of 0 would be recomputed on the next read.
 */
using System;
using System.Diagnostics;

namespace PrilaDex.Handel.ApplicationLayer.Services
{
    public static class TerminalIdSupplier
    {
        private static int terminalId;
        public static int TerminalId
        {
            get
            {
                if (terminalId == 0)
                {
                    var id = Process.GetCurrentProcess().Id;
                    // Counts whole seconds since 1970 by the local clock. The shift that follows
                    // keeps only the low 24 bits of that count before the process id is XORed in.
                    // Example: 0x01000005 seconds shifts to 0x500, and with process id 1234
                    // (0x4D2) the result is 0x500 ^ 0x4D2 = 466.
                    terminalId = (int)(new TimeSpan(DateTime.Now.Ticks) - new TimeSpan(new DateTime(1970, 1, 1).Ticks)).TotalSeconds;
                    terminalId = (terminalId << 8) ^ id;
                }

                return terminalId;
            }
        }
    }
}

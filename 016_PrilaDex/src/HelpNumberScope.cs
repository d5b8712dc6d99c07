/*
 * Sets a static help number for the lifetime of a using block; Dispose clears it to null.
 */
using System;

namespace PrilaDex
{
    public class HelpNumberScope : IDisposable
    {
        public static string HelpNumber {get;private set;}

        public HelpNumberScope(string helpNumber)
        {
            HelpNumber = helpNumber;
        }


        public void Dispose()
        {
            HelpNumber = null;
        }
    }
}

using System;
using System.Threading;
using System.Threading.Tasks;

namespace PrilaDex.Common.Controls.Helpers
{
    /// <summary>
    /// Counts requests that arrive in a burst so that one action answers them all: the first
    /// Register of a batch returns 1 and starts Accumulate; later ones only raise the count until
    /// Reset closes the batch.
    /// </summary>
    public class RequestBuffer
    {
        private int requests;

        /// <summary>Requests registered since the last Reset.</summary>
        public int Requests
        {
            get { return Volatile.Read(ref requests); }
        }

        /// <summary>Adds one request and returns the count including it.</summary>
        public int Register()
        {
            return Interlocked.Increment(ref requests);
        }

        /// <summary>Waits the delay while further requests join the batch.</summary>
        public Task Accumulate(TimeSpan delay)
        {
            return delay <= TimeSpan.Zero ? Task.FromResult(true) : Task.Delay(delay);
        }

        /// <summary>Closes the batch; the next Register starts a new one.</summary>
        public void Reset()
        {
            Interlocked.Exchange(ref requests, 0);
        }
    }
}

/*
 * Event data for order calculation, carrying two public writable flags, Handled and
 * MakeCorrection, that are set through the constructor.
 */
using System;

namespace PrilaDex.Manufacturing.Core.Services
{
    public class OrderCalculateEventArgs : EventArgs
    {
        public bool Handled;
        public bool MakeCorrection;

        public OrderCalculateEventArgs(bool handled, bool makecorrection)
        {
            this.Handled = handled;
            this.MakeCorrection = makecorrection;
        }
    }
}

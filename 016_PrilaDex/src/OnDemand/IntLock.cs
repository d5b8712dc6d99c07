/*
 * Lets an int stand where an ObjectLock<int> is needed, since any int converts implicitly into a
 * new instance holding it.
 */
using System.Runtime.InteropServices;

namespace PrilaDex.OnDemand
{
    [ComVisible(false)]
    public class IntLock : Symfonia.Common.Defs.ObjectLock<int>
    {
        public IntLock() : this(0) { }
        public IntLock(int initialState) : base(initialState) { }

        public static implicit operator IntLock(int value)
        {
            return new IntLock(value);
        }
    }
}

using System.Threading;

namespace PrilaDex.App.Interfaces.DTO
{
    /// <summary>
    /// A flag that threads set and read atomically; it reads as a bool.
    /// </summary>
    public class BooleanInterlocked
    {
        private int value;

        public BooleanInterlocked(bool value)
        {
            this.value = value ? 1 : 0;
        }

        public void SetTrue() => Interlocked.Exchange(ref value, 1);

        public void SetFalse() => Interlocked.Exchange(ref value, 0);

        public static implicit operator bool(BooleanInterlocked flag) => Volatile.Read(ref flag.value) != 0;
    }
}

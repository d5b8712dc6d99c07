// Stand-in for the interop assemblies of the accounting program's COM document writer
// (MXDokFKForte, MXDokSage50). Each class reaches the registered COM server late-bound, by its
// ProgID "<library>.<class>" and the member names the program calls; without the accounting
// program installed, creating one fails as COM does ("class not registered"). With the program
// installed, its own interop assemblies (made from its type libraries) take this stand-in's place:
// the program hands these objects to Marshal.ReleaseComObject, which takes only COM objects.
using System;
using System.Linq;
using System.Reflection;

namespace MXDok
{
    public abstract class ComDispatch
    {
        /// <summary>The COM object itself.</summary>
        public object ComObject { get; }

        protected ComDispatch(string progId)
        {
            ComObject = Activator.CreateInstance(Type.GetTypeFromProgID(progId, true));
        }

        protected ComDispatch(object comObject)
        {
            ComObject = comObject;
        }

        protected object Get(string name, params object[] args) => Invoke(name, BindingFlags.GetProperty, args);

        protected void Set(string name, params object[] args) => Invoke(name, BindingFlags.SetProperty, args);

        protected object Call(string name, params object[] args) => Invoke(name, BindingFlags.InvokeMethod, args);

        protected int CallInt(string name, params object[] args) => Convert.ToInt32(Call(name, args));

        private object Invoke(string name, BindingFlags flags, object[] args) =>
            ComObject.GetType().InvokeMember(name, flags, null, ComObject, args.Select(a => a is ComDispatch d ? d.ComObject : a).ToArray());
    }

    /// <summary>An indexed property of a COM object (Value["name"]).</summary>
    public class ComIndexer<TKey, TValue>
    {
        private readonly Func<TKey, TValue> get;
        private readonly Action<TKey, TValue> set;

        public ComIndexer(Func<TKey, TValue> get, Action<TKey, TValue> set = null)
        {
            this.get = get;
            this.set = set;
        }

        public TValue this[TKey key]
        {
            get => get(key);
            set => set(key, value);
        }
    }
}

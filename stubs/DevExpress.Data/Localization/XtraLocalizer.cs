// Stand-in for DevExpress.Utils.Localization.XtraLocalizer<T>: the localizer of one string-id enum.
// Active is the one set, else the localizer declared for the enum beside it (the library's default
// strings); a string no table holds is the id's name.
using System;
using System.Collections.Generic;
using System.Linq;

namespace DevExpress.Utils.Localization
{
    public abstract class XtraLocalizer<T> where T : struct
    {
        static XtraLocalizer<T> active;
        readonly Dictionary<T, string> strings = new Dictionary<T, string>();

        protected XtraLocalizer() => PopulateStringTable();

        public static XtraLocalizer<T> Active
        {
            get
            {
                if (active == null)
                {
                    var type = typeof(T).Assembly.GetTypes().FirstOrDefault(t => !t.IsAbstract && typeof(XtraLocalizer<T>).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null);
                    active = type != null ? (XtraLocalizer<T>)Activator.CreateInstance(type) : new NamesLocalizer();
                }
                return active;
            }
            set => active = value;
        }

        protected virtual void PopulateStringTable() { }

        protected void AddString(T id, string value) => strings[id] = value;

        public virtual string GetLocalizedString(T id) => strings.TryGetValue(id, out var s) ? s : id.ToString();

        sealed class NamesLocalizer : XtraLocalizer<T> { }
    }
}

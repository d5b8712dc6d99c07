// Stand-in for DevExpress.Persistent.Base.Cloner: copies a persistent object within its session, with its
// aggregated (owned) collections copied too; references to other objects are shared.
using System;
using System.Collections;
using System.Linq;
using DevExpress.Xpo;

namespace DevExpress.Persistent.Base
{
    public class Cloner
    {
        public virtual object CloneTo(object source, Type targetType)
        {
            var src = (XPBaseObject)source;
            var session = src.Session;
            var ci = session.GetClassInfo(source);
            var copy = (XPBaseObject)session.GetClassInfo(targetType).CreateNewObject(session);
            foreach (var m in ci.PersistentProperties.Where(m => !m.IsKey && !m.IsReadOnly))
                m.SetValue(copy, m.GetValue(source));
            foreach (var m in ci.CollectionProperties.Where(m => m.IsAggregated))
            {
                var back = copy.ClassInfo.GetMember(m.Name);
                var target = (IList)back.GetValue(copy);
                foreach (var child in ((IEnumerable)m.GetValue(source)).Cast<object>().ToList())
                    target.Add(CloneTo(child, child.GetType()));
            }
            return copy;
        }
    }
}

namespace DevExpress.Persistent.BaseImpl
{
    internal static class NamespaceHolder { }
}

// Stand-in for DevExpress.Persistent.Base.Cloner: copies a persistent object within its session, with its
// aggregated (owned) collections copied too; references to objects copied along point at the copies,
// other references are shared.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Xpo;

namespace DevExpress.Persistent.Base
{
    /// <summary>
    /// Creates the copy in the source's session and copies writable non-key persistent members. It
    /// then clones aggregated collection items recursively, and finally repoints writable
    /// references that target cloned objects at their clones.
    /// </summary>
    public class Cloner
    {
        public virtual object CloneTo(object source, Type targetType)
        {
            var copies = new Dictionary<object, XPBaseObject>();
            var copy = Clone((XPBaseObject)source, targetType, copies);
            foreach (var c in copies.Values)
                foreach (var m in c.ClassInfo.PersistentProperties.Where(m => m.IsReference && !m.IsReadOnly))
                    if (m.GetValue(c) is XPBaseObject r && copies.TryGetValue(r, out var rc) && !ReferenceEquals(rc, r)) m.SetValue(c, rc);
            return copy;
        }

        XPBaseObject Clone(XPBaseObject src, Type targetType, Dictionary<object, XPBaseObject> copies)
        {
            var session = src.Session;
            var ci = src.ClassInfo;
            var copy = (XPBaseObject)session.GetClassInfo(targetType).CreateNewObject(session);
            copies[src] = copy;
            foreach (var m in ci.PersistentProperties.Where(m => !m.IsKey && !m.IsReadOnly))
                m.SetValue(copy, m.GetValue(src));
            foreach (var m in ci.CollectionProperties.Where(m => m.IsAggregated))
            {
                var target = (IList)copy.ClassInfo.GetMember(m.Name).GetValue(copy);
                foreach (var child in ((IEnumerable)m.GetValue(src)).Cast<XPBaseObject>().ToList())
                    target.Add(Clone(child, child.GetType(), copies));
            }
            return copy;
        }
    }
}

namespace DevExpress.Persistent.BaseImpl
{
    internal static class NamespaceHolder { }
}

/*
 * Wraps an ExplicitUnitOfWork opened on a given data layer, together with the XPO class info for
 * T. Accept commits the unit of work, and Dispose or Close disposes it. Sequence is a persistent
 * object keyed by a type name and holding a next ID value.
 */
using System;
using DevExpress.Xpo;
using DevExpress.Xpo.Metadata;
using DevExpress.Xpo.DB;
using DevExpress.Data.Filtering;

namespace PrilaDex.Manufacturing.Core.Helpers
{
    public class SequenceGenerator<T> : IDisposable
    {
        /// <summary>
        /// Created in the constructor. It is committed only through Accept.
        /// </summary>
        ExplicitUnitOfWork euow;
        XPClassInfo classInfo;

        public SequenceGenerator(IDataLayer dataLayer)
        {
            euow = new ExplicitUnitOfWork(dataLayer);
            classInfo = euow.GetClassInfo<T>();
        }

        public void Accept()
        {
            // Changes become permanent only through this call.
            euow.CommitChanges();
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                Close();
            }
        }

        public void Close()
        {
            // The null check allows Close to be called more than once without failing on a missing
            // unit of work.
            if (euow != null)
                euow.Dispose();
        }

        Sequence seq;
    }

    /// <summary>
    /// One row per type name, which is the key, with NextId holding a 64-bit counter value.
    /// </summary>
    public class Sequence : XPBaseObject
    {
        public Sequence(Session session) : base(session) {}

        string typeName;

        [Key]
        public string TypeName
        {
            get { return typeName; }
            set { SetPropertyValue("TypeName", ref typeName, value); }
        }
        
        long nextId;
        
        public long NextId
        {
            get { return nextId; }
            set { SetPropertyValue("NextId", ref nextId, value); }
        }
    }
}

using DevExpress.Xpo;

namespace PrilaDex.Common
{
    /// <summary>
    /// The base of the persistent classes that a list or tree keys by the object itself (its This).
    /// </summary>
    public abstract class PL_DataBaseClass : XPBaseObject
    {
        protected PL_DataBaseClass(Session session) : base(session)
        {
        }
    }
}

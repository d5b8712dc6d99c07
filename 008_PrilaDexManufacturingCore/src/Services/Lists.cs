/*
 * Thin wrappers that run caller-supplied SQL on the given session. One maps the result rows to
 * AdditionalLookupData, and the other returns a single scalar value.
 */
using System.Collections.Generic;
using PrilaDex.Manufacturing.Core.SystemObjects;
using DevExpress.Xpo;

namespace PrilaDex.Manufacturing.Core.Services
{
    static public class Lists
    {
        static public ICollection<AdditionalLookupData> GetFiltersData(Session session, string sql)
        {
            return session.GetObjectsFromQuery<AdditionalLookupData>(sql);                
        }

        static public object GetFilterDefaultValue(Session session, string sql)
        {
            return session.ExecuteScalar(sql);            
        }
    }
}

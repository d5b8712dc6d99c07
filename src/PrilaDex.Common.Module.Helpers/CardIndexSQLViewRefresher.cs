// Part of the card-index layer that no part of the first commit holds; written from its caller (003
// NewOfferSQLModule) and the code beside it: a card index's SQL view reads the columns of its
// additional fields' classification table, and when the classification definition changes
// (FClasifications.ChangedClasificationDef, raised after the table got its new columns) the view is
// refreshed with sp_refreshview, as the manufacturing lists do after their classifications change.
using System;
using System.Collections.Generic;
using Symfonia.Common.DAL;
using Symfonia.Common.StructTree.Struct;

namespace PrilaDex.Common.Module.Helpers
{
    public class CardIndexSQLViewRefresher
    {
        private readonly List<KeyValuePair<Guid, string>> views = new List<KeyValuePair<Guid, string>>();
        private bool subscribed;

        /// <summary>
        /// Refreshes the SQL view whenever the classification definition of the given GUID is saved.
        /// </summary>
        /// <param name="viewName">The card index's SQL view.</param>
        /// <param name="classificationDefinitionGuid">The definition of the card index's additional fields.</param>
        /// <param name="option">Passed by the caller (1); no code shows what it selects, so it changes nothing here.</param>
        public void Init(string viewName, Guid classificationDefinitionGuid, int option)
        {
            lock (views)
            {
                views.Add(new KeyValuePair<Guid, string>(classificationDefinitionGuid, viewName));
                if (!subscribed)
                {
                    FClasifications.ChangedClasificationDef += OnChangedClasificationDef;
                    subscribed = true;
                }
            }
        }

        private void OnChangedClasificationDef(object sender, FClasifications.ChangedClasificationDefEventArgs e)
        {
            List<string> toRefresh;
            lock (views)
            {
                toRefresh = views.FindAll(v => v.Key == e.Id.GuidId).ConvertAll(v => v.Value);
            }

            foreach (var viewName in toRefresh)
            {
                try
                {
                    DALSql.Execute("EXEC sp_refreshview @p0", viewName);
                }
                catch (Exception ex)
                {
                    throw new SystemException(string.Format("Wystąpił problem podczas odświeżenia widoków.\n\n{0}", ex.Message), ex);
                }
            }
        }
    }
}

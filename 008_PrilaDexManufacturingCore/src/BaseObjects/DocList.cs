/*
 * Loads a configurable document list through an XPO UnitOfWork. GetListDefinition must be called
 * first. It fetches the ProductionSysList record by id, refreshes selected SQL Server views and
 * calls CreateDynamicObject. DoLoad then combines the caller's condition with the definition's
 * filters and builds both an XPCollection and an XPServerCollectionSource. Both use the dynamic
 * class that Globals.BISession.DynamicClasses holds under the list's ViewName, and the collection
 * is sorted by SortParams. Disposing a DocList also disposes the session passed to its
 * constructor.
 */
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using PrilaDex.Manufacturing.Core.SystemObjects;
using PrilaDex.Manufacturing.Module.Dictionaries;
using System;
using System.Data.SqlClient;

namespace PrilaDex.Manufacturing.Core.BaseObjects
{
	public class DocList : IDisposable
	{
		private string _queryCondition;
		private XPBaseCollection _dataview;
		public ProductionSysList ListDefinition;
		private string _listId;
		/// <summary>
		/// Owned by this object. Dispose disposes it, so callers must not keep using the session
		/// after the list is disposed.
		/// </summary>
		private UnitOfWork _uow;
		/// <summary>
		/// Replaced on every DoLoad call, using the same class and criteria as
		/// BaseCollectionSource.
		/// </summary>
		public XPServerCollectionSource XpServerCollectionSource = null;
		private bool _useBaseCollectionMode = false;


        public DocList(UnitOfWork session)
        {
            _uow = session;
        }


        #region IDisposable Implementation

        /// <summary>
        /// Implements IDisposable.  Do not make this method overridable.
        /// A derived class should not be able to override this method.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose(bool disposing) executes in two distinct scenarios.
        /// If disposing equals true, the method has been called directly
        /// or indirectly by a user's code. Managed and unmanaged resources
        /// can be disposed.
        /// If disposing equals false, the method has been called by the 
        /// runtime from inside the finalizer and you should not reference 
        /// other objects. Only unmanaged resources can be disposed.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // Fields are set to null after disposal, so a second Dispose call finds nothing to
            // release.
            if (disposing)
            {
                // Dispose managed resources.
                if (_dataview != null)
                {
                    _dataview.Dispose();
                    _dataview = null;
                }
                if (_uow != null)
                {
                    _uow.Dispose();
                    _uow = null;
                }
            }
        }


        #endregion

        #region public members
        public string ListQueryCondition
		{
			get { return _queryCondition; }
			set { _queryCondition = value; }
		}
		public XPBaseCollection BaseCollectionSource
		{
			get { return _dataview; }
			set { _dataview = value; }
		}
		public bool GetListDefinition(string listid)
		{
			_listId = listid;
			// GetObjectByKey returns null when no ProductionSysList has this key, which leads to
			// the exception below with the id in its message.
			ListDefinition = (ProductionSysList)_uow.GetObjectByKey(typeof(ProductionSysList), _listId);
            if (ListDefinition == null)
                throw new Exception("Nie znaleziono definicji listy "+listid);

			// The cast requires the session's connection to be a SqlConnection. Otherwise an
			// InvalidCastException is thrown before the view refresh runs.
			RefreshView(ListDefinition.ViewName, (SqlConnection)_uow.Connection);

			ListDefinition.CreateDynamicObject();
			return true;
		}


		public bool DoLoad()
		{
			// Without a prior successful GetListDefinition there is nothing to load, so the method
			// reports false instead of throwing.
			if (ListDefinition == null)
				return false;

			// Clears the previous collection before a new one is built.
			_dataview = null;

			// The caller's condition and the definition's FiltersValue are joined with AND only
			// when both are present. For example, "Qty > 0" and "Active = 1" become "Qty > 0 AND
			// Active = 1". If only one of them is set, it is used alone.
			string condition = _queryCondition;
			if (!string.IsNullOrEmpty(ListDefinition.FiltersValue))
			{
				if (string.IsNullOrEmpty(condition))
				{
					condition = ListDefinition.FiltersValue;
				}
				else
				{
					condition = String.Format("{0} AND {1}", _queryCondition, ListDefinition.FiltersValue);
				}
			}

			var searchCriteria = CriteriaOperator.Parse(condition);

			// Dropping the identity map discards cached objects, so the new collections read
			// current rows rather than objects held by the session.
			_uow.DropIdentityMap();

			XPBaseCollection baseCollection = new XPCollection(_uow, Globals.BISession.DynamicClasses[ListDefinition.ViewName], searchCriteria);
			XpServerCollectionSource = new XPServerCollectionSource(_uow, Globals.BISession.DynamicClasses[ListDefinition.ViewName], searchCriteria);

			// Sorting is applied only to the XPCollection; the server collection source is created
			// without it.
			baseCollection.Sorting = SortParams;
			BaseCollectionSource = baseCollection;

			return true;
		}

		#endregion

		#region private members
		private void RefreshView(string viewName, SqlConnection connection)
		{
			// Only these four list views are refreshed. sp_refreshview updates a view's metadata;
			// MF.ProductionInventoryItem is refreshed first, then the list's own view, in one
			// batch. All other views skip this step.
			switch (viewName)
			{
				case "MF.vMFlistItems_All":
				case "MF.vMFListItems_Cards":
				case "MF.vMFListItems_Products":
				case "MF.vMFListReceipts":
					string sqlText = @"exec sp_refreshview 'MF.ProductionInventoryItem'
                            exec sp_refreshview '" + viewName + "'";
					using (SqlCommand cmd = new SqlCommand(sqlText, connection))
					{
						cmd.ExecuteNonQuery();
					}
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Builds a new collection on every read from ListDefinition.ListSqlOrderBy, so it requires
		/// GetListDefinition to have run. Example: "Code, Date DESC" yields Code ascending and Date
		/// descending, because "DESC" is removed and the name trimmed. An empty order-by string
		/// gives an empty collection.
		/// </summary>
		public SortingCollection SortParams
		{
			get
			{
				SortingCollection result = new SortingCollection();
				string[] sortParts = null;
				if (!string.IsNullOrEmpty(ListDefinition.ListSqlOrderBy))
				{
					sortParts = ListDefinition.ListSqlOrderBy.Split(new char[] { ',' });
				}
				if (sortParts != null)
				{
					SortingDirection direction;
					string fieldName;
					foreach (string s in sortParts)
					{
						if (s.ToUpper().IndexOf("DESC") > -1)
						{
							direction = SortingDirection.Descending;
							fieldName = s.Replace("DESC", string.Empty);
						}
						else
						{
							fieldName = s;
							direction = SortingDirection.Ascending;
						}
						result.Add(new SortProperty(fieldName.Trim(), direction));
					}
				}
				return result;
			}
		}
		public bool UseBaseCollectionMode
		{
			get { return _useBaseCollectionMode; }
			set { _useBaseCollectionMode = value; }
		}

		#endregion
	}
}

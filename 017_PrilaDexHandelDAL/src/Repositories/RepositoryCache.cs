/*
 * Holds a list produced by CachingFunc, filled on first use, and drops it when the user logs off
 * or when a tracked table reports a change. Reading Values fills the cache again on the first read
 * after a clear. A table change refills the cache at once if
 * RepopulateOnClearWhenTrackedTablesChanged is set, while a log-off only clears it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.App.Interfaces;
using PrilaDex.App.Interfaces.BasUpdate;
using PrilaDex.Common.Controls.Helpers;
using PrilaDex.Users.Interfaces.Services;

namespace PrilaDex.Handel.Dal.Repositories
{
	public class RepositoryCache<T>
	{
		private readonly ILoginService loginService;
		private readonly IBasUpdateHelper basUpdateHelper;
		private bool clearOnUserLogOff;
		private List<T> cachedValues;
		private IEnumerable<TrackedTable> trackedTables;

		public List<T> Values
		{
			get
			{
				if (cachedValues == null)
					Populate();

				// Returns a copy so that callers cannot add or remove items in the cached list.
				return new List<T>(cachedValues);
			}
		}

		public bool ClearOnUserLogOff
		{
			get => clearOnUserLogOff;
			set
			{
				if (value)
					loginService.UserLoggedOff += OnUserLoggedOff;
				else
					loginService.UserLoggedOff -= OnUserLoggedOff;

				clearOnUserLogOff = value;
			}
		}

		public IEnumerable<TrackedTable> TrackedTables
		{
			private get => trackedTables;

			set
			{
				// Assigning this property drops every earlier subscription on the helper. The
				// constructor assigns an empty list, so Subscribe is not called and a null helper
				// is accepted until a non-empty set of tables is assigned.
				basUpdateHelper?.UnSubscribe();

				trackedTables = value;

				value.ForEach(trackedTable =>
				{
					basUpdateHelper.Subscribe(updateInfo =>
					{
						// A table with no ClearCondition clears the cache on every update to that
						// table.
						if (trackedTable.ClearCondition == null || trackedTable.ClearCondition(updateInfo))
						{
							Clear(RepopulateOnClearWhenTrackedTablesChanged);
						}
					}, trackedTable.TableName);
				});
			}
		}

		public bool IsTrackingTables => TrackedTables != null && TrackedTables.Any();

		public bool RepopulateOnClearWhenTrackedTablesChanged { get; set; }

		public Func<List<T>> CachingFunc { get; set; }

		public RepositoryCache(ILoginService loginService, IBasUpdateHelper basUpdateHelper = null)
		{
			this.loginService = loginService;
			this.basUpdateHelper = basUpdateHelper;

			TrackedTables = new List<TrackedTable>();
		}

		private void Clear(bool shouldRepopulate)
		{
			cachedValues = null;
			if (shouldRepopulate) Populate();
		}

		private void OnUserLoggedOff(object sender, EventArgs e) =>
			Clear(shouldRepopulate: false);

		private void Populate() =>
			cachedValues = CachingFunc?.Invoke();

		public class TrackedTable
		{
			public Predicate<BasUpdateInfoEx> ClearCondition { get; }

			public string TableName { get; }

			public TrackedTable(string tableName, Predicate<BasUpdateInfoEx> clearCondition = null)
			{
				ClearCondition = clearCondition;
				TableName = tableName;
			}
		}
	}
}

/*
 * Shows a card index list as a DevExpress grid that loads its rows asynchronously from an
 * IQueryable through an EntityInstantFeedbackDataSource. The same query also yields SQL text: the
 * WHERE part of the grid's query, the custom filter, the search text filter and the selection
 * filter are combined into ICardIndexQueryFilter objects, identifier lists and subqueries for
 * other code to run. Selection state comes from the view's CardIndexSelectionStrategy. Row
 * loading, list navigation clients and focus restoring all resume in the AsyncOperationCompleted
 * handler. Grouping, sorting, filtering and group expand or collapse clear the cached first and
 * last visible row handles and raise RowVisibilityChanged.
 */
using DevExpress.Data.Filtering;
using DevExpress.Utils.Localization;
using DevExpress.Xpf.Core.Native;
using DevExpress.Xpf.Core.Serialization;
using DevExpress.Xpf.Core.ServerMode;
using DevExpress.Xpf.Data;
using DevExpress.Xpf.Grid;
using PrilaDex.App.Interfaces;
using PrilaDex.App.Interfaces.DynamicDataAccess;
using PrilaDex.App.Interfaces.Enums;
using PrilaDex.App.Interfaces.Events;
using PrilaDex.App.Interfaces.Lists;
using PrilaDex.App.Interfaces.Services;
using PrilaDex.Common.Application.ViewModels.CardIndex;
using PrilaDex.Common.Controls.Helpers;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Interfaces.CardIndex;
using PrilaDex.Common.SQL.DAL;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;

namespace PrilaDex.Common.Controls
{
	public class CardIndexGridControl : BaseGridControl, ICardIndexGrid, ICurrentRowProvider, ISelectedRowsProvider, IListRefresh, ICardIndexLinkInfo, IUniqueElement, IDisposableExt, IDisposable, ISelectedVisibleItemsProvider, ICardIndexGridWithFilter, ICardIndexGridLoadingPanel
	{
		/// <summary>
		/// Always true; this grid works only against the asynchronous, server-side data source
		/// built in InitializeGridControlBinding.
		/// </summary>
		public override bool ServerMode
		{
			get
			{
				return true;
			}
		}

		public CardIndexGridControl() : base()
		{
			// int.MinValue marks a cache as empty, so FirstCachedRow and LastCachedRow compute
			// their handle on the first read.
			this.firstCachedRow_ = int.MinValue;
			this.lastCachedRow_ = int.MinValue;
			this.AutoGenerateColumns = AutoGenerateColumnsMode.None;
			this.SelectionMode = MultiSelectMode.Row;
			this.View = new CardIndexTableView
			{
				ShowGroupedColumns = true,
				NavigationStyle = GridViewNavigationStyle.Row,
				ShowFixedTotalSummary = true
			};
			// The delegate is kept in a field so Dispose can remove this exact handler instance
			// from the routed AllowPropertyEvent.
			this.allowSavePropertyInLayout = new AllowPropertyEventHandler(this.AllowSavePropertyInLayout);
			base.AddHandler(DXSerializer.AllowPropertyEvent, this.allowSavePropertyInLayout);
			this.SubscribeEvents();
		}

		/// <summary>
		/// Detaches the grid's own event handlers when the hosting frame closes; Dispose detaches
		/// them again, and removing a handler that is already gone does nothing.
		/// </summary>
		public override void ClosingFrame()
		{
			base.ClosingFrame();
			this.UnsubscribeEvents();
		}

		private void SubscribeEvents()
		{
			base.MouseDown += this.CardIndexGridControl_MouseDown;
			base.EndGrouping += this.CardIndexGridControl_EndGrouping;
			base.EndSorting += this.CardIndexGridControl_EndSorting;
			base.FilterChanged += this.CardIndexGridControl_FilterChanged;
			base.GroupRowCollapsed += this.CardIndexGridControl_GroupRowCollapsed;
			base.GroupRowExpanded += this.CardIndexGridControl_GroupRowExpanded;
			base.AsyncOperationCompleted += this.CardIndexGridControl_AsyncOperationCompleted;
		}

		private void UnsubscribeEvents()
		{
			base.MouseDown -= this.CardIndexGridControl_MouseDown;
			base.EndGrouping -= this.CardIndexGridControl_EndGrouping;
			base.EndSorting -= this.CardIndexGridControl_EndSorting;
			base.FilterChanged -= this.CardIndexGridControl_FilterChanged;
			base.GroupRowCollapsed -= this.CardIndexGridControl_GroupRowCollapsed;
			base.GroupRowExpanded -= this.CardIndexGridControl_GroupRowExpanded;
			base.AsyncOperationCompleted -= this.CardIndexGridControl_AsyncOperationCompleted;
		}

		/// <summary>
		/// Set when the binding is built, so the first completed asynchronous operation moves
		/// keyboard focus into the grid once.
		/// </summary>
		private bool RestoreFocus { get; set; }

		/// <summary>
		/// Builds a two-stage chain: this control's QueryableSource feeds the instant-feedback
		/// source through a two-way async binding, and the source's Data becomes the grid's
		/// ItemsSource, so replacing QueryableSource reloads the rows without further code here.
		/// </summary>
		protected override void InitializeGridControlBinding()
		{
			this.DynamicInfoSource = new EntityInstantFeedbackDataSource();
			this.DynamicInfoSource.KeyExpression = base.KeyExpression;
			BindingBase binding = new Binding("QueryableSource")
			{
				Mode = BindingMode.TwoWay,
				IsAsync = true,
				Source = this
			};
			this.DynamicInfoSource.SetBinding(EntityInstantFeedbackDataSource.QueryableSourceProperty, binding);
			BindingBase binding2 = new Binding("Data")
			{
				IsAsync = true,
				Source = this.DynamicInfoSource
			};
			base.SetBinding(GridControl.ItemsSourceProperty, binding2);
			this.RestoreFocus = true;
		}

		/// <summary>
		/// Runs after each asynchronous load: it finishes collection loading first, then serves any
		/// navigation client waiting for a row id, and only after that takes focus, once.
		/// </summary>
		private void CardIndexGridControl_AsyncOperationCompleted(object sender, RoutedEventArgs e)
		{
			this.LoadingCollectionCompleted();
			this.MoveCardIndexPositionCompleted();
			if (this.RestoreFocus)
			{
				this.RestoreFocus = false;
				base.Focus();
			}
		}

		/// <summary>
		/// Returns false when there is no view, because a missing view leaves the nullable result
		/// without a value.
		/// </summary>
		public bool SetFocus()
		{
			bool? flag = ((base.View != null) ? new bool?(base.View.Focus()) : null);
			return flag.GetValueOrDefault();
		}

		/// <summary>
		/// Publishes the current FilterString before the refresh, then finds the data source
		/// through the ItemsSource binding; when the binding is missing or its source is of another
		/// type, nothing is refreshed.
		/// </summary>
		protected override void RefreshDataSource()
		{
			base.SignalManager?.Publish<BeforeRefreshDataSourceEvent>(new BeforeRefreshDataSourceEvent(this, base.FilterString), EventPubSubScope.Local);
			BindingExpression bindingExpression = base.GetBindingExpression(GridControl.ItemsSourceProperty);
			object obj = ((bindingExpression != null) ? bindingExpression.ResolvedSource : null);
			EntityInstantFeedbackDataSource entityInstantFeedbackDataSource = obj as EntityInstantFeedbackDataSource;
			if (entityInstantFeedbackDataSource != null)
			{
				entityInstantFeedbackDataSource.Refresh();
			}
		}

		protected override void OnGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
		{
			// Announces this grid as the last focused control before the base handling runs.
			base.SignalManager?.Publish<LastFocusedControlEvent>(new LastFocusedControlEvent(this, base.View), EventPubSubScope.Local);
			base.OnGotKeyboardFocus(e);
		}

		private void CardIndexGridControl_MouseDown(object sender, MouseButtonEventArgs e)
		{
			// Marking the event handled keeps MouseDown from reaching ancestor handlers that
			// ignore handled events.
			e.Handled = true;
		}

		public ICardIndexIdentifiersRepository IdentifiersRepository { get; set; }

		/// <summary>
		/// Returns the selected ids as a list, or null when nothing is selected. The strategy's
		/// plain id list is preferred; when it has none, a SQL query over the full filter is sent
		/// to IdentifiersRepository. A missing repository, an empty query or any exception from the
		/// repository also gives null.
		/// </summary>
		public List<int> GetSelectedRowsId()
		{
			if (0 < this.SelectedRowsCount)
			{
				List<int> simpleSelection = this.SelectionStrategy?.GetSimpleSelection(null);
				if (simpleSelection != null)
				{
					return simpleSelection;
				}
				ICardIndexIdentifiersRepository identifiersRepository = this.IdentifiersRepository;
				if (identifiersRepository != null)
				{
					string text = this.PrepareSqlQueryForIdentifiers(true);
					if (!string.IsNullOrEmpty(text))
					{
						try
						{
							return identifiersRepository.GetIdentifiers(text, new object[0]);
						}
						catch (Exception)
						{
						}
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Same order of sources as GetSelectedRowsId, but the repository branch returns its
		/// identifier sequence instead of a list.
		/// </summary>
		public IEnumerable<int> GetSelectedRowsIterator()
		{
			if (0 < this.SelectedRowsCount)
			{
				List<int> simpleSelection = this.SelectionStrategy?.GetSimpleSelection(null);
				if (simpleSelection != null)
				{
					return simpleSelection;
				}
				ICardIndexIdentifiersRepository identifiersRepository = this.IdentifiersRepository;
				if (identifiersRepository != null)
				{
					string text = this.PrepareSqlQueryForIdentifiers(true);
					if (!string.IsNullOrEmpty(text))
					{
						try
						{
							return identifiersRepository.GetIdentifiersIterator(text, new object[0]);
						}
						catch (Exception)
						{
						}
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Invokes the callback only when an id list could be built; a null result skips it without
		/// notice.
		/// </summary>
		public void UseSelectedRowsId(Action<List<int>> iteration)
		{
			List<int> selectedRowsId = this.GetSelectedRowsId();
			if (selectedRowsId != null)
			{
				iteration(selectedRowsId);
			}
		}

		public void UseSelectedRowsId(Action<IEnumerable<int>> iteration)
		{
			IEnumerable<int> selectedRowsIterator = this.GetSelectedRowsIterator();
			if (selectedRowsIterator != null)
			{
				iteration(selectedRowsIterator);
			}
		}

		/// <summary>
		/// Passes the callback a query filter instead of ids, so the selection can be resolved on
		/// the database side.
		/// </summary>
		public void UseSelectedRowsId(Action<ICardIndexQueryFilter> iteration)
		{
			ICardIndexQueryFilter cardIndexQueryFilter = this.PrepareFilterForSqlQuery(true);
			if (cardIndexQueryFilter != null)
			{
				iteration(cardIndexQueryFilter);
			}
		}

		/// <summary>
		/// Hands the callback the data of the loaded selected rows. When some selected rows are
		/// still unloaded, it first requests up to 2000 of them and runs the callback at Background
		/// priority on the dispatcher after all requests finish; otherwise it calls it right away.
		/// The first callback argument is the overflow value from PrepareIterationAsync.
		/// </summary>
		public void UseSelectedRows(Action<int, IEnumerable<object>> iteration)
		{
			int[] selectedRowHandles = base.GetSelectedRowHandles();
			if (0 < ((IEnumerable<int>)selectedRowHandles).Count<int>())
			{
				int overflow = 0;
				Task task = this.PrepareIterationAsync(selectedRowHandles, out overflow, 2000);
				if (task != null)
				{
					task.ContinueWith(delegate(Task t)
					{
						// The iterator is lazy, so row data is read when the callback enumerates
						// it, after the requested rows have arrived.
						base.Dispatcher.BeginInvoke(DispatcherPriority.Background, iteration, overflow, new object[]
						{
							this.SelectedRowsIterator1
						});
					});
					return;
				}
				iteration(overflow, this.SelectedRowsIterator1);
			}
		}

		/// <summary>
		/// Starts one GetRowAsync per unloaded row handle, up to notLoadedRowsUpperBound requests.
		/// Example: 2500 unloaded selected rows with the default bound start 2000 requests and set
		/// overflow to 2000; with 10 unloaded rows overflow stays 0. Returns null when no row
		/// needed loading, which tells the caller to run synchronously.
		/// </summary>
		private Task PrepareIterationAsync(int[] rowHandles, out int overflow, int notLoadedRowsUpperBound = 2000)
		{
			overflow = 0;
			if (0 < ((IEnumerable<int>)rowHandles).Count<int>())
			{
				List<Task> list = new List<Task>(notLoadedRowsUpperBound);
				foreach (int num in rowHandles)
				{
					if (!this.IsRowLoaded(num))
					{
						if (list.Count >= notLoadedRowsUpperBound)
						{
							overflow = notLoadedRowsUpperBound;
							break;
						}
						list.Add(base.GetRowAsync(num));
					}
				}
				if (0 < list.Count)
				{
					return Task.WhenAll(list);
				}
			}
			return null;
		}

		/// <summary>
		/// Reads the selected handles again on each enumeration and yields the thread-safe data of
		/// loaded rows only, skipping unloaded handles and null data.
		/// </summary>
		private IEnumerable<object> SelectedRowsIterator1
		{
			get
			{
				int[] selectedRowHandles = base.GetSelectedRowHandles();
				foreach (int rowHandle in selectedRowHandles)
				{
					if (this.IsRowLoaded(rowHandle))
					{
						object obj = BaseGridControl.GetThreadSafeRowData(this.GetRow(rowHandle));
						if (obj != null)
						{
							yield return obj;
						}
					}
				}
				yield break;
			}
		}

		/// <summary>
		/// Like SelectedRowsIterator1 but yields row ids; loaded rows whose id cannot be read are
		/// skipped.
		/// </summary>
		private IEnumerable<int> SelectedRowsIterator2
		{
			get
			{
				int[] selectedRowHandles = base.GetSelectedRowHandles();
				foreach (int rowHandle in selectedRowHandles)
				{
					if (this.IsRowLoaded(rowHandle))
					{
						int? rowIdFromHandle = this.GetRowIdFromHandle(rowHandle);
						if (rowIdFromHandle != null)
						{
							yield return rowIdFromHandle.Value;
						}
					}
				}
				yield break;
			}
		}

		public SelectionType SelectionType
		{
			get
			{
				CardIndexSelectionStrategy cardIndexSelectionStrategy = this.SelectionStrategy;
				SelectionType? selectionType = ((cardIndexSelectionStrategy != null) ? new SelectionType?(cardIndexSelectionStrategy.SelectionType) : null);
				return selectionType ?? PrilaDex.Common.Controls.SelectionType.None;
			}
		}

		/// <summary>
		/// Decides the status in steps: no strategy gives NoneSelected; all items selected gives
		/// AllSelected; an undecided state (null) with selected rows gives SelectionChanged;
		/// otherwise a non-zero current row id gives OneSelected and anything else NoneSelected. A
		/// definite false skips the selected-count test and goes straight to the current-row test.
		/// </summary>
		public SelectionStatus SelectionStatus
		{
			get
			{
				CardIndexSelectionStrategy cardIndexSelectionStrategy = this.SelectionStrategy;
				if (cardIndexSelectionStrategy == null)
				{
					return SelectionStatus.NoneSelected;
				}
				bool? allItemsSelected = cardIndexSelectionStrategy.GetAllItemsSelected();
				if (allItemsSelected != null)
				{
					if (allItemsSelected.GetValueOrDefault())
					{
						return SelectionStatus.AllSelected;
					}
				}
				else if (0 < this.SelectedRowsCount)
				{
					return SelectionStatus.SelectionChanged;
				}
				if (this.CurrentRowId != 0)
				{
					return SelectionStatus.OneSelected;
				}
				return SelectionStatus.NoneSelected;
			}
		}

		public string GetSelectionFilter()
		{
			CardIndexSelectionStrategy cardIndexSelectionStrategy = this.SelectionStrategy;
			if (cardIndexSelectionStrategy == null)
			{
				return null;
			}
			return cardIndexSelectionStrategy.GetSelectionFilter();
		}

		/// <summary>
		/// Reads the non-public InternalQuery property of the queryable source and then its
		/// ObjectQuery property through reflection; a missing property surfaces as an exception
		/// that GetQueryParameters catches.
		/// </summary>
		private object GetInternalQuery()
		{
			IQueryable queryableSource = this.QueryableSource;
			object value = queryableSource.GetType().GetProperty("InternalQuery", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(queryableSource, null);
			return value.GetType().GetProperty("ObjectQuery", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(value, null);
		}

		public string GetQueryParameters(bool removeExtent = true)
		{
			try
			{
				dynamic internalQuery = this.GetInternalQuery();
				if (internalQuery != null)
				{
					// ToTraceString on an Entity Framework ObjectQuery yields the SQL text sent to
					// the store.
					string text = ((dynamic)internalQuery).ToTraceString();
					int num = text.IndexOf("WHERE");
					if (num != -1)
					{
						// Adding 5 skips the length of "WHERE".
						string text2 = text.Substring(num + 5);
						if (removeExtent)
						{
							// Removes the alias prefix found first, such as "[Extent1].",
							// everywhere in the condition, so it can be applied to the bare table
							// named by GetTableName.
							int num2 = text2.IndexOf("[Extent", StringComparison.CurrentCultureIgnoreCase);
							if (num2 != -1)
							{
								int num3 = text2.IndexOf("].", num2);
								string text3 = text2.Substring(num2, num3 - num2 + 2);
								text2 = text2.Replace(text3, "");
							}
						}
						Dictionary<string, object> values = new Dictionary<string, object>();
						foreach (object obj in ((IEnumerable)((dynamic)internalQuery).Parameters))
						{
							values[(string)((dynamic)obj).Name] = (object)((dynamic)obj).Value;
						}
						text2 = Regex.Replace(text2, @"@(\w+)", delegate(Match m)
						{
							object v;
							return values.TryGetValue(m.Groups[1].Value, out v) ? CardIndexGridControl.ToSqlLiteral(v) : m.Value;
						});
						return text2;
					}
				}
			}
			catch (Exception ex)
			{
				Trace.WriteLine(ex.Message);
			}
			return string.Empty;
		}

		/// <summary>
		/// Renders a parameter value as a T-SQL literal with invariant culture: null and DBNull
		/// become NULL, bool becomes 1 or 0, DateTime becomes a quoted value with milliseconds,
		/// numbers are written bare, and anything else becomes a Unicode string with quotes
		/// doubled, so it's becomes N'it''s'.
		/// </summary>
		private static string ToSqlLiteral(object value)
		{
			if (value == null || value is DBNull)
			{
				return "NULL";
			}
			if (value is bool)
			{
				return ((bool)value) ? "1" : "0";
			}
			if (value is DateTime)
			{
				return "'" + ((DateTime)value).ToString("yyyy-MM-ddTHH:mm:ss.fff", CultureInfo.InvariantCulture) + "'";
			}
			if (value is byte || value is sbyte || value is short || value is ushort || value is int || value is uint || value is long || value is ulong || value is decimal || value is double || value is float)
			{
				return Convert.ToString(value, CultureInfo.InvariantCulture);
			}
			return "N'" + Convert.ToString(value, CultureInfo.InvariantCulture).Replace("'", "''") + "'";
		}

		/// <summary>
		/// True only when a query is bound, a filter criteria exists and the filter is enabled.
		/// </summary>
		public bool IsCustomFilterActive
		{
			get
			{
				return this.QueryableSource != null && base.FilterCriteria != null && base.IsFilterEnabled;
			}
		}

		/// <summary>
		/// Maps the filter criteria back to the original column names before converting it to an MS
		/// SQL WHERE clause; with no query or a disabled filter the result is empty.
		/// </summary>
		public string GetCustomFilterCriteria()
		{
			if (this.QueryableSource != null && base.IsFilterEnabled)
			{
				return CriteriaToWhereClauseHelper.GetMsSqlWhere(this.RestoreOriginalColumns(base.FilterCriteria));
			}
			return string.Empty;
		}

		/// <summary>
		/// True only when a query is bound and the view's search control has a filter criteria.
		/// </summary>
		public bool IsTextFilterActive
		{
			get
			{
				return this.QueryableSource != null && ((base.View != null) ? base.View.SearchControl : null) != null && ((base.View != null) ? base.View.SearchControl : null).FilterCriteria != null;
			}
		}

		/// <summary>
		/// Builds the search panel's WHERE clause the same way; the null-conditional chain passes
		/// null when there is no view or search control.
		/// </summary>
		public string GetTextFilterCriteria()
		{
			if (this.QueryableSource != null)
			{
				return CriteriaToWhereClauseHelper.GetMsSqlWhere(this.RestoreOriginalColumns(base.View?.SearchControl?.FilterCriteria));
			}
			return string.Empty;
		}

		public bool IsFilterActive
		{
			get
			{
				return this.IsTextFilterActive || this.IsCustomFilterActive;
			}
		}

		/// <summary>
		/// Chooses between a plain subquery and one that passes function parameters, based on
		/// whether functionParameters is empty; with no query bound the result is empty.
		/// </summary>
		private string PrepareSqlSubquery(bool selected, string idColumnName = null, string functionParameters = null)
		{
			if (this.QueryableSource == null)
			{
				return string.Empty;
			}
			ICardIndexQueryFilter cardIndexQueryFilter = this.PrepareFilterForSqlQuery(selected);
			return string.IsNullOrEmpty(functionParameters) ? cardIndexQueryFilter.PrepareSqlSubquery(idColumnName) : cardIndexQueryFilter.PrepareSqlSubqueryWithParameters(idColumnName, functionParameters);
		}

		public string PrepareSqlSubquery(bool selected, string idColumnName = null)
		{
			return this.PrepareSqlSubquery(selected, idColumnName, null);
		}

		public string PrepareSqlSubqueryWithParameters(bool selected, string idColumnName = null, string functionParameters = null)
		{
			return this.PrepareSqlSubquery(selected, idColumnName, functionParameters);
		}

		/// <summary>
		/// Returns a selection filter that starts with "?" unchanged; any other filter is wrapped
		/// as a SELECT of the identifier column from the query's table.
		/// </summary>
		public string GetActiveSqlFilter(bool selected)
		{
			string filterForSqlQuery = this.GetFilterForSqlQuery(selected);
			if (string.IsNullOrEmpty(filterForSqlQuery))
			{
				return string.Empty;
			}
			if (filterForSqlQuery.StartsWith("?"))
			{
				return filterForSqlQuery;
			}
			string tableName = this.GetTableName();
			string identifierColumnNameForSQL = this.IdentifierColumnNameForSQL;
			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.AppendFormat("SELECT {0} FROM {1} WHERE ", identifierColumnNameForSQL, tableName).Append(filterForSqlQuery);
			return stringBuilder.ToString();
		}

		/// <summary>
		/// Returns empty when no query is bound; otherwise the query filter builds the statement
		/// that lists the identifiers.
		/// </summary>
		public string PrepareSqlQueryForIdentifiers(bool selected)
		{
			if (this.QueryableSource == null)
			{
				return string.Empty;
			}
			return this.PrepareFilterForSqlQuery(selected).PrepareSqlQueryForIdentifiers();
		}

		/// <summary>
		/// Builds the filter with the table name parsed from QueryableSource, so QueryableSource
		/// has to be set before this runs; the selected row count is passed along with it.
		/// </summary>
		public ICardIndexQueryFilter PrepareFilterForSqlQuery(bool selected)
		{
			string filterForSqlQuery = this.GetFilterForSqlQuery(selected);
			string tableName = this.GetTableName();
			string identifierColumnNameForSQL = this.IdentifierColumnNameForSQL;
			return new CardIndexQueryFilter(filterForSqlQuery, tableName, identifierColumnNameForSQL, this.SelectedRowsCount);
		}

		/// <summary>
		/// Combines the SQL conditions that describe the grid's rows. With selected set and a
		/// Simple selection, only the selection filter is used. Otherwise the query WHERE part, the
		/// custom filter and the text filter are taken, and empty ones are dropped. If none remain,
		/// a Reverse selection returns its selection filter and anything else returns empty.
		/// Example: two parts A and B plus a selection part S give "(A) AND (B) AND (S)".
		/// </summary>
		private string GetFilterForSqlQuery(bool selected)
		{
			if (this.QueryableSource == null)
			{
				return string.Empty;
			}
			if (selected)
			{
				SelectionType selectionType = this.SelectionType;
				if (selectionType == PrilaDex.Common.Controls.SelectionType.Simple)
				{
					return this.GetSelectionFilter();
				}
			}
			List<string> list = new List<string>
			{
				this.GetQueryParameters(true),
				this.GetCustomFilterCriteria(),
				this.GetTextFilterCriteria()
			};
			list.RemoveAll((string x) => string.IsNullOrWhiteSpace(x));
			if (list.Count == 0)
			{
				if (selected)
				{
					SelectionType selectionType = this.SelectionType;
					if (selectionType == PrilaDex.Common.Controls.SelectionType.Reverse)
					{
						return this.GetSelectionFilter();
					}
				}
				return string.Empty;
			}
			if (selected)
			{
				string selectionFilter = this.GetSelectionFilter();
				if (!string.IsNullOrWhiteSpace(selectionFilter))
				{
					// Leading "?" marks are replaced by the identifier column name, turning the
					// selection filter into a condition on that column.
					selectionFilter = this.IdentifierColumnNameForSQL + selectionFilter.TrimStart(new char[] { '?' });
					list.Add(selectionFilter);
				}
			}
			StringBuilder stringBuilder = new StringBuilder();
			bool flag = true;
			foreach (string text in list)
			{
				if (!flag)
				{
					stringBuilder.Append(" AND ");
				}
				stringBuilder.Append("(").Append(text).Append(")");
				flag = false;
			}
			return stringBuilder.ToString();
		}

		/// <summary>
		/// Wraps the identifier column name in brackets, and uses "[Id]" when none is set.
		/// </summary>
		private string IdentifierColumnNameForSQL
		{
			get
			{
				if (!string.IsNullOrEmpty(this.IdentifierColumnName))
				{
					return "[" + this.IdentifierColumnName + "]";
				}
				return "[Id]";
			}
		}

		/// <summary>
		/// Splits the query's string form on spaces and returns the token after the first exact,
		/// case-sensitive "FROM". For text of the form "... FROM [dbo].[T] AS x", it returns
		/// "[dbo].[T]".
		/// </summary>
		private string GetTableName()
		{
			string[] array = this.QueryableSource.ToString().Split(new char[] { ' ' }).ToArray<string>();
			int num = Array.IndexOf<string>(array, "FROM");
			return array[num + 1];
		}

		/// <summary>
		/// Stops the properties listed in exludedFromSaveProperties from being written to the saved
		/// layout; all other properties keep the serializer's default decision.
		/// </summary>
		private void AllowSavePropertyInLayout(object sender, AllowPropertyEventArgs e)
		{
			DependencyProperty dependencyProperty = e.DependencyProperty;
			if (((dependencyProperty != null) ? dependencyProperty.Name : null) != null)
			{
				DependencyProperty dependencyProperty2 = e.DependencyProperty;
				if (dependencyProperty2 != null && exludedFromSaveProperties.Contains(dependencyProperty2.Name))
				{
					e.Allow = false;
				}
			}
		}

		public event EventHandler FilterValidationErrorOcurred;

		public ICommand SaveFilterCommand
		{
			get
			{
				return (ICommand)base.GetValue(CardIndexGridControl.SaveFilterCommandProperty);
			}
			set
			{
				base.SetValue(CardIndexGridControl.SaveFilterCommandProperty, value);
			}
		}

		/// <summary>
		/// Moves the filter editor hook from the old view to the new one, and attaches it only when
		/// the new view is a CardIndexTableView.
		/// </summary>
		protected override void OnViewChanged(DataViewBase oldValue, DataViewBase newValue)
		{
			base.OnViewChanged(oldValue, newValue);
			if (oldValue != null)
			{
				oldValue.FilterEditorCreated -= this.newValue_FilterEditorCreated;
			}
			if (newValue is CardIndexTableView)
			{
				newValue.FilterEditorCreated += this.newValue_FilterEditorCreated;
			}
		}

		private void newValue_FilterEditorCreated(object sender, FilterEditorEventArgs e)
		{
			// Marking the event handled suppresses the grid's built-in filter editor so the custom
			// window below is shown instead.
			e.Handled = true;
			this.ShowFilterEditor(e);
		}

		/// <summary>
		/// Opens one modal FilterWindow at a time. The field stays set until the window's Closing
		/// handler clears it, which blocks reentry while the dialog is open. The window gets the
		/// current query and the save command, and its validation errors are forwarded through
		/// FilterValidationErrorOcurred.
		/// </summary>
		private void ShowFilterEditor(FilterEditorEventArgs e)
		{
			if (this.IsFilterWindowOpened)
			{
				return;
			}
			string localizedString = XtraLocalizer<GridControlStringId>.Active.GetLocalizedString(GridControlStringId.FilterEditorTitle);
			this.filterWindow = new FilterWindow(e.FilterControl);
			HostControlHelper.SetOwner(this, this.filterWindow);
			this.filterWindow.Closing += this.OnFilterWindowClosing;
			this.filterWindow.Title = localizedString;
			this.filterWindow.MinHeight = 300.0;
			this.filterWindow.MinWidth = 450.0;
			this.filterWindow.Icon = ImageHelper.CreateImageFromCoreEmbeddedResource("Editors.Images.FilterControl.filter.png");
			this.filterWindow.ActualQueryable = this.QueryableSource;
			this.filterWindow.FilterControl = e.FilterControl;
			this.filterWindow.SaveFilterCommand = this.SaveFilterCommand;
			this.filterWindow.FilterValidationErrorOcurred += this.filterWindow_OnFilterValidationErrorOcurred;
			this.filterWindow.ShowDialog();
		}

		/// <summary>
		/// Raises the error again with this grid as sender, so subscribers don't need the window
		/// instance.
		/// </summary>
		private void filterWindow_OnFilterValidationErrorOcurred(object sender, EventArgs args)
		{
			EventHandler filterValidationErrorOcurred = this.FilterValidationErrorOcurred;
			if (filterValidationErrorOcurred == null)
			{
				return;
			}
			filterValidationErrorOcurred(this, args);
		}

		/// <summary>
		/// Detaches both window handlers and clears the field so a new editor can open, then
		/// returns focus to the view's data control when there is one.
		/// </summary>
		private void OnFilterWindowClosing(object sender, CancelEventArgs e)
		{
			this.filterWindow.Closing -= this.OnFilterWindowClosing;
			this.filterWindow.FilterValidationErrorOcurred -= this.filterWindow_OnFilterValidationErrorOcurred;
			this.filterWindow = null;
			DataViewBase view = base.View;
			DataControlBase dataControlBase;
			if (view == null)
			{
				dataControlBase = null;
			}
			else
			{
				DataControlBase dataControl = view.DataControl;
				dataControlBase = dataControl;
			}
			if (dataControlBase != null)
			{
				dataControlBase.Focus();
			}
		}

		private bool IsFilterWindowOpened
		{
			get
			{
				return this.filterWindow != null;
			}
		}

		public event EventHandler RowVisibilityChanged;

		public int CurrentRowId
		{
			get
			{
				// A current item without a readable id is reported as 0, which callers treat as no
				// row.
				return this.GetRowId(base.CurrentItem) ?? 0;
			}
		}

		public object CurrentRow
		{
			get
			{
				// Placeholder items that are still loading are reported as null instead of being
				// returned.
				object currentItem = base.CurrentItem;
				if (!BaseGridControl.IsDataLoaded(currentItem))
				{
					return null;
				}
				return currentItem;
			}
		}

		/// <summary>
		/// Null unless the view is a CardIndexTableView whose strategy is a
		/// CardIndexSelectionStrategy; every selection member below falls back to a default when it
		/// is null.
		/// </summary>
		public CardIndexSelectionStrategy SelectionStrategy
		{
			get
			{
				return (base.View as CardIndexTableView)?.SelectionStrategy as CardIndexSelectionStrategy;
			}
		}

		public bool AllRowsSelected
		{
			get
			{
				CardIndexSelectionStrategy selectionStrategy = this.SelectionStrategy;
				bool? flag = ((selectionStrategy != null) ? selectionStrategy.GetAllItemsSelected() : null);
				return flag != null && flag.Value;
			}
		}

		public int SelectedRowsCount
		{
			get
			{
				CardIndexSelectionStrategy selectionStrategy = this.SelectionStrategy;
				if (selectionStrategy == null)
				{
					return 0;
				}
				return selectionStrategy.GetSelectedRowsCount();
			}
		}

		public int TotalRowsCount
		{
			get
			{
				CardIndexSelectionStrategy selectionStrategy = this.SelectionStrategy;
				if (selectionStrategy == null)
				{
					return 0;
				}
				return selectionStrategy.GetTotalRowsCount();
			}
		}

		public IEnumerable<int> SelectedVisibleItemsIds
		{
			get
			{
				return this.SelectedRowsIterator2;
			}
		}

		/// <summary>
		/// For Simple and Reverse selections, returns the first loaded selected row. For All, scans
		/// visible indexes in order and stops at the first visible, loaded row. Any other selection
		/// type gives null.
		/// </summary>
		public object FirstSelectedVisibleItem
		{
			get
			{
				object obj = null;
				SelectionType selectionType = this.SelectionType;
				switch (selectionType)
				{
				case PrilaDex.Common.Controls.SelectionType.Simple:
				case PrilaDex.Common.Controls.SelectionType.Reverse:
					obj = this.SelectedRowsIterator1.FirstOrDefault<object>();
					break;
				case PrilaDex.Common.Controls.SelectionType.All:
					for (int i = 0; i < base.VisibleRowCount && obj == null; i++)
					{
						int rowHandleByVisibleIndex = base.GetRowHandleByVisibleIndex(i);
						if (base.IsRowVisible(rowHandleByVisibleIndex) && this.IsRowLoaded(rowHandleByVisibleIndex))
						{
							obj = BaseGridControl.GetThreadSafeRowData(base.GetRow(rowHandleByVisibleIndex));
						}
					}
					break;
				}
				return obj;
			}
		}

		public bool SelectFirstRowPolicy
		{
			get
			{
				CardIndexSelectionStrategy selectionStrategy = this.SelectionStrategy;
				bool? flag = ((selectionStrategy != null) ? new bool?(selectionStrategy.SelectFirstRowPolicy) : null);
				return flag != null && flag.Value;
			}
			// Ignored when there is no selection strategy.
			set
			{
				if (this.SelectionStrategy != null)
				{
					this.SelectionStrategy.SelectFirstRowPolicy = value;
				}
			}
		}

		/// <summary>
		/// Moves the view's focus to the first row and returns that row's id, or 0 when no id is
		/// available yet.
		/// </summary>
		public int GetFirstVisibleRowId()
		{
			base.View.MoveFirstRow();
			int num = this.FirstVisibleRowHandle();
			return this.GetRowIdFromHandle(num) ?? 0;
		}

		public int GetPreviousVisibleRowId(int id)
		{
			// Moves the focus back, then looks up the row with the given id and returns the id of
			// the visible row before it, or 0.
			base.View.MovePrevRow();
			int num = base.FindRowByValue(this.IdentifierColumnName, id);
			num = this.PreviousVisibleRowHandle(num);
			return this.GetRowIdFromHandle(num) ?? 0;
		}

		public int GetNextVisibleRowId(int id)
		{
			base.View.MoveNextRow();
			int num = base.FindRowByValue(this.IdentifierColumnName, id);
			num = this.NextVisibleRowHandle(num);
			return this.GetRowIdFromHandle(num) ?? 0;
		}

		public int GetLastVisibleRowId()
		{
			base.View.MoveLastRow();
			int num = this.LastVisibleRowHandle();
			return this.GetRowIdFromHandle(num) ?? 0;
		}

		/// <summary>
		/// A result of 0 while a load is running means the row isn't available yet. The client is
		/// stored and answered from the AsyncOperationCompleted handler. Otherwise the selection is
		/// narrowed to the focused row now. Only one client is kept, and a later call replaces it.
		/// </summary>
		public int GetFirstVisibleRowId(IListNavigationClient client)
		{
			int firstVisibleRowId = this.GetFirstVisibleRowId();
			if (0 == firstVisibleRowId && base.IsAsyncOperationInProgress)
			{
				this.listNavigationClient = client;
			}
			else
			{
				this.UpdateCurrentRowSelection();
			}
			return firstVisibleRowId;
		}

		public int GetPreviousVisibleRowId(int id, IListNavigationClient client)
		{
			id = this.GetPreviousVisibleRowId(id);
			if (0 == id && base.IsAsyncOperationInProgress)
			{
				this.listNavigationClient = client;
			}
			else
			{
				this.UpdateCurrentRowSelection();
			}
			return id;
		}

		public int GetNextVisibleRowId(int id, IListNavigationClient client)
		{
			id = this.GetNextVisibleRowId(id);
			if (0 == id && base.IsAsyncOperationInProgress)
			{
				this.listNavigationClient = client;
			}
			else
			{
				this.UpdateCurrentRowSelection();
			}
			return id;
		}

		public int GetLastVisibleRowId(IListNavigationClient client)
		{
			int lastVisibleRowId = this.GetLastVisibleRowId();
			if (0 == lastVisibleRowId && base.IsAsyncOperationInProgress)
			{
				this.listNavigationClient = client;
			}
			else
			{
				this.UpdateCurrentRowSelection();
			}
			return lastVisibleRowId;
		}

		/// <summary>
		/// Makes the focused row the only selected row, and only when the focused handle is a valid
		/// row handle.
		/// </summary>
		private void UpdateCurrentRowSelection()
		{
			if (base.View != null && BaseGridControl.IsRowHandle(base.View.FocusedRowHandle))
			{
				this.ClearSelection();
				base.SelectItem(base.View.FocusedRowHandle);
			}
		}

		/// <summary>
		/// Answers a pending navigation client once rows have loaded: it selects the focused row,
		/// reports its id when the cell holds an int, and always clears the client so each request
		/// is served once.
		/// </summary>
		private void MoveCardIndexPositionCompleted()
		{
			if (this.listNavigationClient != null)
			{
				this.UpdateCurrentRowSelection();
				object focusedRowCellValue = base.GetFocusedRowCellValue(this.IdentifierColumnName);
				if (focusedRowCellValue is int)
				{
					int num = (int)focusedRowCellValue;
					this.listNavigationClient.MoveCardIndexPositionCompleted(num);
				}
				this.listNavigationClient = null;
			}
		}

		/// <summary>
		/// Classifies a row by whether its handle matches the cached first visible handle (bit 1)
		/// and last visible handle (bit 2). Example: a single visible row is both, so the bits add
		/// to 3 and OnlyFirstAndLast is returned. A row that is neither gives
		/// FirstNotFirstRowNotLast. A non-visible or non-data handle gives Undefined when it is not
		/// a row handle or the first cache holds int.MinValue even after filling, and Down
		/// otherwise.
		/// </summary>
		public CardIndexPosition GetRowPositionType(int id)
		{
			int num = base.FindRowByValue(this.IdentifierColumnName, id);
			if (IsDataRowHandle(num) && base.IsRowVisible(num))
			{
				int num2 = 0;
				if (this.FirstCachedRow == num)
				{
					num2 |= 1;
				}
				if (this.LastCachedRow == num)
				{
					num2 |= 2;
				}
				if (num2 == 1)
				{
					return CardIndexPosition.FirstNotFirstRowLast;
				}
				if (num2 == 2)
				{
					return CardIndexPosition.FirstRow;
				}
				if (num2 == 3)
				{
					return CardIndexPosition.OnlyFirstAndLast;
				}
				return CardIndexPosition.FirstNotFirstRowNotLast;
			}
			else
			{
				if (!BaseGridControl.IsRowHandle(num) || this.FirstCachedRow == int.MinValue)
				{
					return CardIndexPosition.Undefined;
				}
				return CardIndexPosition.Down;
			}
		}

		/// <summary>
		/// Computed once from FirstVisibleRowHandle and reused until ResetRowCache sets the
		/// sentinel back.
		/// </summary>
		private int FirstCachedRow
		{
			get
			{
				if (this.firstCachedRow_ == int.MinValue)
				{
					this.firstCachedRow_ = this.FirstVisibleRowHandle();
				}
				return this.firstCachedRow_;
			}
			set
			{
				this.firstCachedRow_ = value;
			}
		}

		private int LastCachedRow
		{
			get
			{
				if (this.lastCachedRow_ == int.MinValue)
				{
					this.lastCachedRow_ = this.LastVisibleRowHandle();
				}
				return this.lastCachedRow_;
			}
			set
			{
				this.lastCachedRow_ = value;
			}
		}

		/// <summary>
		/// Clears both cached handles so the next read recomputes them, then notifies
		/// RowVisibilityChanged listeners that row positions may have shifted.
		/// </summary>
		private void ResetRowCache()
		{
			this.FirstCachedRow = int.MinValue;
			this.LastCachedRow = int.MinValue;
			EventHandler rowVisibilityChanged = this.RowVisibilityChanged;
			if (rowVisibilityChanged == null)
			{
				return;
			}
			rowVisibilityChanged(this, new EventArgs());
		}

		private void CardIndexGridControl_EndGrouping(object sender, RoutedEventArgs e)
		{
			this.ResetRowCache();
		}

		private void CardIndexGridControl_GroupRowExpanded(object sender, RowEventArgs e)
		{
			this.ResetRowCache();
		}

		private void CardIndexGridControl_GroupRowCollapsed(object sender, RowEventArgs e)
		{
			this.ResetRowCache();
		}

		protected override void OnCollectionLoaded()
		{
			// The policy reads true only when a strategy exists, so the strategy used in the next
			// line is not null.
			if (this.SelectFirstRowPolicy)
			{
				this.SelectionStrategy.SelectFirstRow();
			}
		}

		/// <summary>
		/// Filtering changes which rows are visible, so the cached boundary handles are reset
		/// before the optional memory collection.
		/// </summary>
		private void CardIndexGridControl_FilterChanged(object sender, RoutedEventArgs e)
		{
			this.ResetRowCache();
			MemoryCleanupHelper.OptionalCollect(false);
		}

		private void CardIndexGridControl_EndSorting(object sender, RoutedEventArgs e)
		{
			this.ResetRowCache();
			MemoryCleanupHelper.OptionalCollect(false);
		}

		/// <summary>
		/// Runs once, guarded by IsDisposed. After base disposal, a disposing call detaches
		/// handlers, clears the external event lists, disposes the data source and requests a full
		/// memory cleanup.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (!base.IsDisposed)
			{
				base.Dispose(disposing);
				if (disposing)
				{
					this.UnsubscribeEvents();
					base.RemoveHandler(DXSerializer.AllowPropertyEvent, this.allowSavePropertyInLayout);
					this.allowSavePropertyInLayout = null;
					this.FilterValidationErrorOcurred = null;
					this.RowVisibilityChanged = null;
					IDisposable dynamicInfoSource = this.DynamicInfoSource;
					if (dynamicInfoSource != null)
					{
						dynamicInfoSource.Dispose();
					}
					this.DynamicInfoSource = null;
					MemoryCleanupHelper.RequestFullCleanup();
				}
			}
		}

		protected override DataProviderBase CreateDataProvider()
		{
			// Keeps the provider in a field so IsRowLoaded can ask it directly about each row
			// handle.
			return this.dataProvider_ = new CardIndexGridDataProvider(this);
		}

		/// <summary>
		/// Group and invalid handles are never treated as loaded, and neither is any row before the
		/// provider exists.
		/// </summary>
		public override bool IsRowLoaded(int rowHandle)
		{
			if (IsDataRowHandle(rowHandle))
			{
				bool? flag;
				if (this.dataProvider_ == null)
				{
					flag = null;
				}
				else
				{
					flag = this.dataProvider_.IsRowLoaded(rowHandle);
				}
				bool? flag2 = flag;
				return flag2 != null && flag2.Value;
			}
			return false;
		}

		public override int GetSelectedItemsCount()
		{
			return this.SelectedRowsCount;
		}

		public override void ClearSelection()
		{
			CardIndexSelectionStrategy selectionStrategy = this.SelectionStrategy;
			if (selectionStrategy == null)
			{
				return;
			}
			selectionStrategy.ClearSelection();
		}

		/// <summary>
		/// Only acts when more than one row is selected: it keeps the selected item and makes it
		/// both the single selection and the current item.
		/// </summary>
		public void ResetSelection()
		{
			if (1 < this.SelectedRowsCount)
			{
				object selectedItem = base.SelectedItem;
				this.ClearSelection();
				this.SelectedItem = (this.CurrentItem = selectedItem);
			}
		}

		/// <summary>
		/// Single-row linking turns multi-select off. The first-row policy follows
		/// HasLinkFilterCriteria as read before the base setup runs.
		/// </summary>
		public override void SetupLinkFilterCriteria(bool selectSingleRow)
		{
			this.SelectionMode = (selectSingleRow ? MultiSelectMode.None : MultiSelectMode.Row);
			this.SelectFirstRowPolicy = base.HasLinkFilterCriteria;
			base.SetupLinkFilterCriteria(selectSingleRow);
		}

		/// <summary>
		/// Restores row multi-select and turns the first-row policy off before the base clears the
		/// link criteria.
		/// </summary>
		public override void ClearLinkFilterCriteria()
		{
			this.SelectionMode = MultiSelectMode.Row;
			this.SelectFirstRowPolicy = false;
			base.ClearLinkFilterCriteria();
		}

		/// <summary>
		/// Writes the sort as an ORDER BY list in sort order, such as "Name ASC, Code DESC"; with
		/// no sort columns the result is empty.
		/// </summary>
		public string GetColumnsSort()
		{
			StringBuilder stringBuilder = new StringBuilder();
			foreach (GridSortInfo gridSortInfo in base.SortInfo)
			{
				stringBuilder.Append(((stringBuilder.Length > 0) ? ", " : "") + gridSortInfo.FieldName);
				stringBuilder.Append((gridSortInfo.SortOrder == ListSortDirection.Ascending) ? " ASC" : " DESC");
			}
			return stringBuilder.ToString();
		}

		/// <summary>
		/// The join keeps sort order and returns header texts; sort fields with no matching column
		/// description are left out.
		/// </summary>
		public string[] GetSortColumnsDescriptions()
		{
			return (from s in base.SortInfo
			join c in this.ColumnDescriptions on s.FieldName equals c.FieldName
			select c.HeaderText).ToArray<string>();
		}

		/// <summary>
		/// Picks the first plugin whose RegisteredName equals the column's cell template name, with
		/// case counted, and lets it prepare the column. An empty template, another kind of
		/// DataContext or no match gives false.
		/// </summary>
		protected override bool PreapreColumnSettings(GridColumn gridColumn, IColumnDynamicPropertyData columnDescription)
		{
			string columnCellTemplate = columnDescription.ColumnCellTemplate;
			if (!string.IsNullOrEmpty(columnCellTemplate))
			{
				CardIndexViewModel cardIndexViewModel = base.DataContext as CardIndexViewModel;
				if (cardIndexViewModel != null)
				{
					CardIndexViewModel cardIndexViewModel2 = cardIndexViewModel;
					IColumnSettingsPlugin[] columnsSettingsPlugins = cardIndexViewModel2.columnsSettingsPlugins;
					IColumnSettingsPlugin columnSettingsPlugin;
					if (columnsSettingsPlugins == null)
					{
						columnSettingsPlugin = null;
					}
					else
					{
						columnSettingsPlugin = columnsSettingsPlugins.FirstOrDefault((IColumnSettingsPlugin x) => string.Equals(columnCellTemplate, x.RegisteredName));
					}
					IColumnSettingsPlugin columnSettingsPlugin2 = columnSettingsPlugin;
					if (columnSettingsPlugin2 != null)
					{
						return columnSettingsPlugin2.PreapereColumn(gridColumn);
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Property names kept out of saved layouts; the list is static and shared by every grid
		/// instance.
		/// </summary>
		private static List<string> exludedFromSaveProperties = new List<string> { "FilterString" };

		[SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline")]
		public static DependencyProperty SaveFilterCommandProperty = DependencyProperty.Register("SaveFilterCommand", typeof(ICommand), typeof(CardIndexGridControl));

		/// <summary>
		/// Holds the instant-feedback source created when the binding is built; Dispose disposes it
		/// and sets it to null.
		/// </summary>
		private EntityInstantFeedbackDataSource DynamicInfoSource;

		private AllowPropertyEventHandler allowSavePropertyInLayout;

		/// <summary>
		/// Non-null only while the filter editor window is open; IsFilterWindowOpened relies on
		/// this.
		/// </summary>
		private FilterWindow filterWindow;

		/// <summary>
		/// Client waiting for a row id until the current asynchronous load completes; null when
		/// nothing is pending.
		/// </summary>
		private IListNavigationClient listNavigationClient;

		/// <summary>
		/// Cached first visible row handle; int.MinValue means not yet computed.
		/// </summary>
		private int firstCachedRow_;

		private int lastCachedRow_;

		private CardIndexGridDataProvider dataProvider_;
	}
}

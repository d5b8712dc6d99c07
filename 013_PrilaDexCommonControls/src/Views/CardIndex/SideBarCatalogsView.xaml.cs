/*
 * Hosts the card-index catalog tree in a side bar and routes its events to a
 * SideBarCatalogsViewModel taken once from the data context. Binding adds add and delete commands
 * to that view model's command list. Adding a catalog asks the view model for a new item and opens
 * its name editor, while deleting one reselects and expands the deleted catalog's parent. Tagged
 * drag data dropped on a row is assigned to that catalog, and name edits are checked against
 * sibling names and saved when they change.
 */
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.TreeList;
using Prism.Commands;
using PrilaDex.App.Interfaces;
using PrilaDex.App.Interfaces.Events;
using PrilaDex.App.Interfaces.Lists;
using PrilaDex.App.Interfaces.Services;
using PrilaDex.Common.Application.ViewModels;
using PrilaDex.Common.Application.ViewModels.SideBars;
using PrilaDex.Common.Controls.Helpers;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Interfaces.CardIndex;
using PrilaDex.Common.Interfaces.Entities;
using PrilaDex.Common.Wpf;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace PrilaDex.Common.Controls.Views.CardIndex
{
	/// <summary>
	/// Interaction logic for SideBarCatalogsView.xaml
	/// </summary>
	public partial class SideBarCatalogsView : UserControl, IDisposable
	{
		private SideBarCatalogsViewModel viewModel;

		/// <summary>
		/// Manager do publikowania zdarzeń dla określonego scope.
		/// </summary>
		private EventPubSubManager SignalManager => viewModel?.SignalManager;

		private bool disposedValue;

		public SideBarCatalogsView()
		{
			InitializeComponent();
			DataContextChanged += OnDataContextChanged;
		}

		/// <summary>
		/// Runs only once because the handler unsubscribes itself, so a later data context change
		/// leaves the view bound to the first view model.
		/// </summary>
		private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			viewModel = DataContext as SideBarCatalogsViewModel;
			viewModel.RegisterDisposable(this);

			RegisterCommands();
			DataContextChanged -= OnDataContextChanged;
		}

		private void RegisterCommands()
		{
			// Both commands go into the view model's list; their can-execute checks always return
			// true, so each execute handler checks its own preconditions.
			viewModel.Commands.Add(new SideBarCommand(new DelegateCommand(AddCatalogExecuted, CanAddCatalog), "AddIcon2"));
			viewModel.Commands.Add(new SideBarCommand(new DelegateCommand(DeleteCatalogExecuted, CanDeleteCatalog), "TrashIcon2"));
		}

		private bool CanDeleteCatalog()
		{
			return true;
		}

		private void DeleteCatalogExecuted()
		{
			if (viewModel.SelectedCatalog == null)
			{
				return;
			}

			var tv = treeList.View as TreeListView;
			// The catalog is kept before deletion so its ParentId is still available after the
			// view model has removed it.
			var catalog = viewModel.SelectedCatalog;

			viewModel.DeleteCatalog(viewModel.SelectedCatalog.Id);

			// Znalezienie rodzica lub obecnego SelectedCatalog po usunięciu dynamicznym poleceniem usunięcia i rozwiniecia TreeList.
			var node = viewModel.Catalogs.FirstOrDefault(x => x.Id == catalog.ParentId) ?? viewModel.Catalogs.FirstOrDefault(x => x.Id == viewModel.SelectedCatalog.Id);
			// When neither the deleted catalog's parent nor the current selection is found in
			// Catalogs, nothing is expanded or selected.
			if (node == null)
			{
				return;
			}
			var findedNode = tv.GetNodeByContent(node);
			ExpandTreeListView(findedNode, true);
		}

		private bool CanAddCatalog()
		{
			return true;
		}

		private void AddCatalogExecuted()
		{
			CardIndexCatalog cat = viewModel.CreateNewCatalog();

			if (cat != null)
			{
				// The Name column is made current first so the editor opened below edits the name
				// cell.
				treeList.CurrentColumn = NameColumn;

				// Deferred to Background priority so the new item is bound into the tree before it
				// is made current, focused and put into edit mode.
				Dispatcher.BeginInvoke(new Action(() =>
				{
					this.treeList.CurrentItem = cat;
					this.treeList.Focus();
					this.treeListView.ShowEditor();
				}), System.Windows.Threading.DispatcherPriority.Background);
			}
		}

		/// <summary>
		/// Nagłówek z informacją.
		/// </summary>
		public string HeaderInfo => "Katalogi";

		private void treeList_DragOver(object sender, DragEventArgs e)
		{
			// A drag is accepted as a link only over a row and only when the payload carries the
			// view model's drag tag; anything else gets no effect.
			if (treeListView.CalcHitInfo(e.GetPosition(treeListView)).InRow)
			{
				DragDropData ddd = e.Data.GetData(typeof(DragDropData)) as DragDropData;
				if (ddd != null && ddd.Name == viewModel.DragDropTag)
				{
					e.Effects = DragDropEffects.Link;
					e.Handled = true;
					return;
				}
			}
			e.Effects = DragDropEffects.None;
			e.Handled = true;
		}

		private void treeList_Drop(object sender, DragEventArgs e)
		{
			var hitInfo = treeListView.CalcHitInfo(e.GetPosition(treeListView));
			if (hitInfo.InRow)
			{
				var catalog = this.treeList.GetRow(hitInfo.RowHandle) as CardIndexCatalog;
				var da = e.Data.GetFormats();

				try
				{
					DragDropData ddd = e.Data.GetData(typeof(DragDropData)) as DragDropData;
					// Two payload shapes are assigned to the catalog under the cursor, a query
					// filter or an array of ids; other payload types are ignored.
					if (ddd != null && ddd.Name == viewModel.DragDropTag)
					{
						if (ddd.Data is ICardIndexQueryFilter)
						{
							viewModel.SetCatalog((ICardIndexQueryFilter)ddd.Data, catalog.Id);
						}
						else
						{
							if (ddd.Data is int[])
							{
								viewModel.SetCatalog((int[])ddd.Data, catalog.Id);
							}
						}
					}
				}
				catch (Exception)
				{ }
			}
			e.Handled = true;
		}

		private void NameColumn_Validate(object sender, GridCellValidationEventArgs e)
		{
			var catalog = e.Row as CardIndexCatalog;
			// A name is rejected when another catalog with the same ParentId already has it, and
			// otherwise it is only required to be present. For example, entering "A" under a
			// parent that already holds "A" fails with the duplicate message.
			if (e.Value != null && viewModel.Catalogs.Any(x => x.ParentId == catalog.ParentId && x.Name == e.Value.ToString()))
			{
				e.IsValid = false;
				e.ErrorContent = "W tym katalogu istnieje już podkatalog o takiej nazwie.";
			}
			else
			{
				e.IsValid = e.Value != null;
				e.ErrorContent = "Nazwa nie może być pusta.";
			}
		}

		private void treeList_MouseUp(object sender, MouseButtonEventArgs e)
		{
			// Obsługa zdarzenia adhocu w sprawie obsługi SHIFT+CLICK.
			if (Keyboard.IsKeyDown(Key.LeftShift) == true)
			{
				// Shift+click opens a new window for the active filter only when the data context
				// also implements ICardIndexPlugin, and only the left Shift key is checked.
				if (DataContext is ICardIndexPlugin cardIndexPlugin)
				{
					viewModel.OpenNewWindowWithCatalog(cardIndexPlugin.ActiveFilter);
				}
			}
		}

		private void ExpandTreeListView(TreeListNode currentNode, bool selectCurrentNode = false)
		{
			// Queued at Background priority so the tree has rebuilt its nodes before the node is
			// looked up again by content.
			this.Dispatcher.InvokeAsync(() =>
			{
				var tv = treeList.View as TreeListView;
				var findedNode = tv.GetNodeByContent(currentNode.Content);

				if (findedNode != null)
				{
					// BeginInit and EndInit bracket selection and expansion, and scrolling waits
					// until EndInit so the row handle reflects the expanded tree.
					tv.BeginInit();

					if (selectCurrentNode)
					{
						if (currentNode.Content is CardIndexCatalog catalog)
						{
							if (viewModel.SelectedCatalog != catalog)
							{
								viewModel.SelectedCatalog = catalog;
							}
						}

						treeList.SelectedItem = findedNode.Content;
					}

					ExpandNodeFullPath(currentNode, tv);

					tv.EndInit();
					tv.ScrollIntoView(findedNode.RowHandle);
				}
			}, System.Windows.Threading.DispatcherPriority.Background);
		}

		/// <summary>
		/// Recurses up to the node just below a root, then expands nodes on the way back down. For
		/// C under B under root A, B is expanded and then C, while A itself is not expanded here.
		/// </summary>
		private void ExpandNodeFullPath(TreeListNode child, TreeListView treeListView = null)
		{
			treeListView = treeListView ?? treeList.View as TreeListView;
			if (child.ParentNode != null)
			{
				if (child.ParentNode.ParentNode != null)
				{
					ExpandNodeFullPath(child.ParentNode, treeListView);
				}
				var findnode = treeListView.GetNodeByContent(child.Content);
				if (findnode != null)
				{
					treeListView.ExpandNode(findnode.RowHandle);
				}
			}
		}

		private void collapseNodes()
		{
			// Expands the first node the iterator yields; called when the tree loads.
			new TreeListNodeIterator(treeListView.Nodes, false).First().IsExpanded = true;
		}

		private void treeListView_CellValueChanged(object sender, TreeListCellValueChangedEventArgs e)
		{
			// Saves through the view model and refreshes the tree before scrolling, so the edited
			// row is found in the refreshed data.
			viewModel.SaveSelectedCatalog();
			this.treeList.RefreshData();

			var tv = treeList.View as TreeListView;
			var node = tv.GetNodeByContent(e.Node.Content);
			if (node != null && tv != null)
			{
				tv.ScrollIntoView(node.RowHandle);
			}
		}

		private void TreeList_Loaded(object sender, RoutedEventArgs e)
		{
			collapseNodes();
		}

		protected override void OnGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
		{
			// Reports this view and its tree as the last focused control; nothing is published
			// before a view model is bound or after disposal.
			SignalManager?.Publish(new LastFocusedControlEvent(this, treeList));

			base.OnGotKeyboardFocus(e);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (!disposedValue)
			{
				if (disposing)
				{
					GridCleanupHelper.OnDispose(treeList);
					GridCleanupHelper.OnDispose(treeListView);
				}
				// Clearing the view model also makes SignalManager null, so focus events stop
				// being published.
				viewModel = null;

				Style = null;
				Template = null;

				disposedValue = true;
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

	}
}

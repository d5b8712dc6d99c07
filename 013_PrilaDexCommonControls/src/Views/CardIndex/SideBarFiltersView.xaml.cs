/*
 * Hosts the side-bar list of card-index filters. It takes a SideBarFiltersViewModel from the data
 * context, hands it the grid of the enclosing card-index control, and saves the new order after
 * records are dragged within the list.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using Prism.Commands;
using PrilaDex.App.Interfaces;
using PrilaDex.App.Interfaces.Events;
using PrilaDex.App.Interfaces.Lists;
using PrilaDex.App.Interfaces.Services;
using PrilaDex.Common.Application.ViewModels.SideBars;
using PrilaDex.Common.Controls.Helpers;
using PrilaDex.Common.Interfaces.CardIndex;
using PrilaDex.Common.Wpf.Extensions;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace PrilaDex.Common.Controls.Views.CardIndex
{
	/// <summary>
	/// Interaction logic for SideBarFiltersView.xaml
	/// </summary>
	public partial class SideBarFiltersView : UserControl, IDisposable
	{
		private SideBarFiltersViewModel viewModel;

		/// <summary>
		/// Manager do publikowania zdarzeń dla określonego scope.
		/// </summary>
		private EventPubSubManager SignalManager => viewModel?.SignalManager;

		private bool disposedValue;

		public SideBarFiltersView()
		{
			InitializeComponent();
			DataContextChanged += OnDataContextChanged;
		}

		private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			// Runs once and then unsubscribes; a null or differently typed data context skips
			// setup but still removes the handler.
			viewModel = e.NewValue as SideBarFiltersViewModel;

			if (viewModel != null)
			{
				viewModel.RegisterDisposable(this);

				// The view must sit inside a BaseCardIndexControl; otherwise binding fails with
				// NotSupportedException.
				var cardindexControl = this.FindParent<BaseCardIndexControl>() as ICardIndexControl;

				if (cardindexControl != null)
				{
					viewModel.GridControl = cardindexControl.GridControl;
				}
				else
				{
					throw new NotSupportedException("Niepoprawna implementacja kartoteki.");
				}
			}

			DataContextChanged -= OnDataContextChanged;
		}

		private void FiltersTableView_DragRecordOver(object sender, DragRecordOverEventArgs e)
		{
			// Only drags that start inside this grid are accepted, as moves, which limits dragging
			// to reordering; drags from outside are left unhandled.
			if (!e.IsFromOutside)
			{
				e.Effects = DragDropEffects.Move;
				e.Handled = true;
			}
		}

		private void FiltersTableView_CompleteRecordDragDrop(object sender, CompleteRecordDragDropEventArgs e)
		{
			// The new order is saved only when the drop was not cancelled.
			if (e.Effects != DragDropEffects.None)
			{
				viewModel.UpdateFiltersOrder();
			}
		}

		protected override void OnGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
		{
			SignalManager?.Publish(new LastFocusedControlEvent(this, FiltersGrid));

			base.OnGotKeyboardFocus(e);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (!disposedValue)
			{
				if (disposing)
				{
					GridCleanupHelper.OnDispose(FiltersGrid);
					GridCleanupHelper.OnDispose(FiltersTableView);
				}
				// Nulling the view model also stops focus events, because SignalManager reads
				// through it.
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

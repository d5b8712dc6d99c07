/*
 * Hosts the side-bar list of card-index kinds and binds once to a SideBarKindsViewModel from the
 * data context. A double click inside a cell editor opens kind editing. Tagged drag data dropped
 * on a kind row assigns that kind. The assignment runs asynchronously behind the host's loading
 * window, which is shown only after the view model confirms the change is allowed.
 */
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using PrilaDex.App.Interfaces;
using PrilaDex.App.Interfaces.Events;
using PrilaDex.App.Interfaces.Lists;
using PrilaDex.App.Interfaces.Services;
using PrilaDex.Common.Application.ViewModels.SideBars;
using PrilaDex.Common.Controls.Helpers;
using PrilaDex.Common.Interfaces;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace PrilaDex.Common.Controls.Views.CardIndex
{
	/// <summary>
	/// Interaction logic for SideBarKindsView.xaml
	/// </summary>
	public partial class SideBarKindsView : UserControl, IDisposable
	{
		private SideBarKindsViewModel viewModel;

		/// <summary>
		/// Manager do publikowania zdarzeń dla określonego scope.
		/// </summary>
		private EventPubSubManager SignalManager => viewModel?.SignalManager;

		private bool disposedValue;

		public SideBarKindsView()
		{
			InitializeComponent();
			DataContextChanged += OnDataContextChanged;
		}

		private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			// Runs once and unsubscribes; a data context of another type leaves the view model
			// null, and the null-conditional call skips registration.
			viewModel = DataContext as SideBarKindsViewModel;
			viewModel?.RegisterDisposable(this);
			DataContextChanged -= OnDataContextChanged;
		}

		private void GridList_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			// Editing starts only when the double click lands on an in-place cell editor, not on
			// headers or empty space.
			if (e.Device.Target is InplaceBaseEdit)
			{
				viewModel.EditKind();
			}
		}

		private void KindsGrid_DragOver(object sender, DragEventArgs e)
		{
			// A link effect is given only over a row and only when the payload carries the view
			// model's drag tag; everything else is refused.
			if (KindsTableView.CalcHitInfo(e.GetPosition(KindsTableView)).InRow)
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

		/// <summary>
		/// The handler is async void because it handles an event, and awaiting keeps the UI
		/// responsive while kinds are set. A drop outside a row, or on a row that is not a kind,
		/// does nothing.
		/// </summary>
		private async void KindsGrid_Drop(object sender, DragEventArgs e)
		{
			var hitInfo = KindsTableView.CalcHitInfo(e.GetPosition(KindsTableView));
			if (!hitInfo.InRow)
			{
				return;
			}

			var kind = KindsGrid.GetRow(hitInfo.RowHandle) as ICartIndexKind;
			if (kind == null)
			{
				return;
			}

			var ddd = e.Data.GetData(typeof(DragDropData)) as DragDropData;
			if (ddd != null && ddd.Name == viewModel.DragDropTag)
			{
				// pobieranie z QueryFiltera w plugInie odpala osobny event, żeby odpalić AIW.
				if (ddd.Data is ICardIndexQueryFilter filter)
				{
					var executeModal = CommonHostControl.ShowLoadingWindowCommand;
					// The loading window is shown only when the check passes and is hidden after
					// SetKindsAsync completes; a failed check changes nothing.
					if (viewModel.CheckCanSetKinds(filter, kind.Id))
					{
						executeModal.Execute("Trwa zmiana rodzajów", null);
						await viewModel.SetKindsAsync(filter, kind.Id);
						executeModal = CommonHostControl.HideLoadingWindowCommand;
						executeModal.Execute("", null);
					}
				}
				// pobieranie Id jednego, lub wielu elementów z GridControla w pluginie.
				else if (ddd.Data is int[] kinds)
				{
					var executeModal = CommonHostControl.ShowLoadingWindowCommand;
					// Same sequence as the filter branch, applied to an explicit array of ids.
					if (viewModel.CheckCanSetKinds(kinds, kind.Id))
					{
						executeModal.Execute("Trwa zmiana rodzajów", null);
						await viewModel.SetKindsAsync(kinds, kind.Id);
						executeModal = CommonHostControl.HideLoadingWindowCommand;
						executeModal.Execute("", null);
					}
				}
			}
		}

		protected override void OnGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
		{
			SignalManager?.Publish(new LastFocusedControlEvent(this, KindsGrid));

			base.OnGotKeyboardFocus(e);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (!disposedValue)
			{
				if (disposing)
				{
					GridCleanupHelper.OnDispose(KindsGrid);
					GridCleanupHelper.OnDispose(KindsTableView);
				}
				// Clearing the view model makes SignalManager null, so focus events stop after
				// disposal.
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

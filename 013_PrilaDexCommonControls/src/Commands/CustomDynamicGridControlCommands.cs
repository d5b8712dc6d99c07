/*
 * Defines static routed commands and handlers that refresh a CustomDynamicGridControl, open its
 * filter editor or show its search panel. Each Executed handler takes the grid from the command
 * parameter and marks the event handled, and each CanExecute handler always allows execution.
 */
using System.Linq;
using System.Windows.Input;

using DevExpress.Xpf.Grid;
using PrilaDex.App.Interfaces.DTO;

namespace PrilaDex.Common.Controls.Commands
{
	public class CustomDynamicGridControlCommands
	{
		public static RoutedCommand Refresh = new RoutedCommand();
		public static RoutedCommand EditFilter = new RoutedCommand();
		public static RoutedCommand ShowSearchPanel = new RoutedCommand();


		/// <summary>
		/// Accepts either the grid itself or a CardIndexCommandParam whose Parent is the grid; any
		/// other parameter, including null, yields null.
		/// </summary>
		private static CustomDynamicGridControl GridControl(object param)
		{
			var grid = param as CustomDynamicGridControl;
			if (grid == null)
			{
				if (param is CardIndexCommandParam cicp)
				{
					grid = cicp.Parent as CustomDynamicGridControl;
				}
			}

			return grid;
		}

		/// <summary>
		/// Only Refresh resolves the grid through GridControl, so it also accepts a
		/// CardIndexCommandParam; the event is handled even when no grid is found.
		/// </summary>
		public static void RefreshExecuted(object sender, ExecutedRoutedEventArgs e)
		{
			var grid = GridControl(e.Parameter);
			grid?.Refresh();
			e.Handled = true;
		}

		public static void CanExecuteRefresh(object sender, CanExecuteRoutedEventArgs e) => e.CanExecute = true;

		public static void EditFilterExecuted(object sender, ExecutedRoutedEventArgs e)
		{
			if (e.Parameter is CustomDynamicGridControl gridControl)
			{
				// The filter editor opens on the first visible column, or receives null when no
				// column is visible.
				var column = gridControl.Columns.FirstOrDefault(c => c.Visible);
				gridControl.View.ShowFilterEditor(column);
			}
			e.Handled = true;
		}

		public static void CanExecuteEditFilter(object sender, CanExecuteRoutedEventArgs e) => e.CanExecute = true;

		public static void ShowSearchPanelExecuted(object sender, ExecutedRoutedEventArgs e)
		{
			// Unlike Refresh, this handler and EditFilterExecuted accept only a grid passed
			// directly as the parameter.
			if (e.Parameter is CustomDynamicGridControl gridControl)
			{
				gridControl.View.ShowSearchPanel(true);
			}
			e.Handled = true;
		}

		public static void CanExecuteShowSearchPanel(object sender, CanExecuteRoutedEventArgs e) => e.CanExecute = true;
	}
}

/*
 * Shows a full-screen, topmost loading window over the application's main window and removes it
 * again. ShowOverlay reads the main window's position on the main UI thread and optionally blocks
 * mouse and keyboard input there. It then builds the overlay on its own STA thread, with its own
 * dispatcher, and waits until the overlay has loaded. CloseOverlay shuts that dispatcher down,
 * then removes the input blocks and restores focus on the main UI thread. _lockObj guards
 * _overlayDispatcher and _overlayWindow, and a non-null _overlayDispatcher marks an overlay as
 * open.
 */
using PrilaDex.Reports.Services.Controls.LoadingOverlay;
using PrilaDex.Reports.Services.Interfaces.LoadingOverlay;
using Symfonia.MF.Reports.Common;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

namespace PrilaDex.Reports.Services.Services.LoadingOverlay;

public class LoadingOverlayService : ILoadingOverlayService
{
	public MethodExecutor<LoadingOverlayServiceMethod> Executor { get; } = new();

	private Thread _uiThread;
	private Window _overlayWindow;
	private Dispatcher _overlayDispatcher;
	private readonly object _lockObj = new();
	private IInputElement? _previouslyFocusedElement;
	private readonly ManualResetEvent _syncEvent = new(initialState: false);

	/// <summary>
	/// Attached to the main window's Preview (tunnelling) events, so marking them handled keeps
	/// child controls from receiving the clicks and key presses.
	/// </summary>
	private void BlockMouseInput(object sender, MouseButtonEventArgs e)
	{
		Executor.ExecuteMethod(() =>
		{
			// Block the input by marking the event as handled
			e.Handled = true;
		}, LoadingOverlayServiceMethod.BlockMouseInput);
	}

	private void BlockKeyboardInput(object sender, KeyEventArgs e)
	{
		Executor.ExecuteMethod(() =>
		{
			// Block the input by marking the event as handled
			e.Handled = true;
		}, LoadingOverlayServiceMethod.BlockKeyboardInput);
	}

	public void ShowOverlay(string loadingText, bool allowUiInteractions = false)
	{
		Executor.ExecuteMethod(() =>
		{
			lock (_lockObj)
			{
				try
				{
					// Only one overlay exists at a time: a call while one is open returns without
					// changing its text.
					if (_overlayDispatcher != null)
						return;

					_syncEvent.Reset();
					double targetLeft = 0;
					double targetTop = 0;
					// Invoke is synchronous, so targetLeft and targetTop are filled before the
					// overlay thread that reads them is created.
					Application.Current.Dispatcher.Invoke(() =>
					{
						var mainWindow = Application.Current.MainWindow;
						// compute main window global coordinate
						if (mainWindow is not null)
						{
							// convert physical position to device-independent pixels
							var devPt = mainWindow.PointToScreen(new Point(0, 0));
							// PointToScreen returns device pixels, while Window.Left and Top are
							// device-independent units; TransformFromDevice converts them, e.g.
							// 300 device pixels on a 150% display become 200.
							var source = PresentationSource.FromVisual(mainWindow);
							if (source != null)
							{
								var transform = source.CompositionTarget.TransformFromDevice;
								var logical = transform.Transform(devPt);
								targetLeft = logical.X;
								targetTop = logical.Y;
							}
							else
							{
								targetLeft = mainWindow.Left;
								targetTop = mainWindow.Top;
							}

							if (allowUiInteractions == false)
							{
								mainWindow.PreviewMouseDown += BlockMouseInput;
								mainWindow.PreviewMouseUp += BlockMouseInput;
								mainWindow.PreviewKeyDown += BlockKeyboardInput;
								mainWindow.PreviewKeyUp += BlockKeyboardInput;
							}
							
							_previouslyFocusedElement = Keyboard.FocusedElement;
							// just remove current focus from UI
							Keyboard.ClearFocus();
						}
					});

					_uiThread = new Thread(() =>
					{
						var grid = new Grid();
						grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(10, GridUnitType.Star) });
						grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(82.370, GridUnitType.Star) });
						grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(7.825, GridUnitType.Star) });
						// Kept hidden while the window is still 100 by 100 at the main window's
						// corner, and shown only after it is maximized on that monitor.
						grid.Visibility = Visibility.Hidden;

						var loadingControl = new LoadingOverlayControl
						{
							ProgressVisibility = Visibility.Visible,
							ProgressText = loadingText
						};
						Grid.SetRow(loadingControl, 1);
						Grid.SetRowSpan(loadingControl, 2);
						grid.Children.Add(loadingControl);

						_overlayWindow = new Window
						{
							WindowStyle = WindowStyle.None,
							AllowsTransparency = true, // For background color transparency
							Background = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0)),
							Topmost = true,
							ShowInTaskbar = false,
							WindowStartupLocation = WindowStartupLocation.Manual,
							Left = targetLeft,
							Top = targetTop,
							Width = 100,
							Height = 100,
							WindowState = WindowState.Normal, // Required for Maximized state to apply correctly on the target monitor
							Content = grid
						};

						_overlayDispatcher = _overlayWindow.Dispatcher;

						// Setting the event releases the WaitOne in ShowOverlay, which still holds
						// the lock, so _overlayDispatcher is set before any other ShowOverlay or
						// CloseOverlay can take the lock.
						_overlayWindow.Loaded += (s, e) => _syncEvent.Set();
						_overlayWindow.Show();
						if (_overlayWindow is not null)
						{
							_overlayWindow.WindowState = WindowState.Maximized;
							grid.Visibility = Visibility.Visible;
						}
						// Pumps messages for the overlay window on this thread until CloseOverlay
						// calls InvokeShutdown on it.
						Dispatcher.Run();
					});

					_uiThread.SetApartmentState(ApartmentState.STA);
					_uiThread.IsBackground = true;
					_uiThread.Start();
					_syncEvent.WaitOne();
				}
				catch { }
			}
		}, LoadingOverlayServiceMethod.ShowOverlay);
	}


	public void CloseOverlay()
	{
		Executor.ExecuteMethod(() =>
		{
			Window overlayWin;
			Dispatcher disp;

			lock (_lockObj)
			{
				if (_overlayDispatcher == null || _overlayDispatcher.HasShutdownStarted)
					return;

				disp = _overlayDispatcher;
				overlayWin = _overlayWindow;
				// The fields are cleared under the lock, so a second CloseOverlay returns early
				// and a new ShowOverlay can open another overlay while this one shuts down.
				_overlayDispatcher = null;
				_overlayWindow = null;
			}

			try
			{
				disp.BeginInvoke(() =>
				{
					// Close stuffs
					overlayWin?.Close();
					// Runs on the overlay thread, so CurrentDispatcher is the overlay's
					// dispatcher; shutting it down ends Dispatcher.Run and lets the thread finish.
					Dispatcher.CurrentDispatcher.InvokeShutdown();
				});
			}
			catch
			{
				// Ignore errors, no work to do
			}

			// Unblock main UI content
			// After setting manually Window.Close() MainWindow.Focus() isnt working again, we need to do it shitty fallback
			try
			{
				var invokeMainWindow = new Action(() =>
				{
					var mainUi = Application.Current;
					if (mainUi == null) return;
					var mainWindow = mainUi.MainWindow;
					if (mainWindow is not null)
					{

						// Removing handlers that were never added, as when allowUiInteractions was
						// true, does nothing.
						mainWindow.PreviewMouseDown -= BlockMouseInput;
						mainWindow.PreviewMouseUp -= BlockMouseInput;

						mainWindow.PreviewKeyDown -= BlockKeyboardInput;
						mainWindow.PreviewKeyUp -= BlockKeyboardInput;

						mainWindow.Activate();

						if (_previouslyFocusedElement != null)
						{
							Keyboard.Focus(_previouslyFocusedElement);
							_previouslyFocusedElement = null;
						}
						else
						{
							// Fallback – focus the window itself
							mainWindow.Focus();
						}
					}
				});
				// Run on the mai thread
				var uiDispatcher = Application.Current?.Dispatcher;
				if (uiDispatcher != null && uiDispatcher.HasShutdownStarted == false)
				{
					if (uiDispatcher.CheckAccess())
					{
						// Already on UI thread – run immediately
						invokeMainWindow();
					}
					else
					{
						// Scheduled the call to the UI thread
						uiDispatcher.BeginInvoke(invokeMainWindow, DispatcherPriority.Normal);
					}
				}
			}
			catch { }
		}, LoadingOverlayServiceMethod.CloseOverlay);
	}
}

/*
 * Shows HTML strings or URIs inside a web control that is hosted through a WindowsFormsHost placed
 * in rootGrid. Initialize stores the preview controller once and subscribes to
 * HtmlPreviewUpdateEvent. The web control is created lazily: CreateControl builds the service and
 * finishes on the UI dispatcher, then AttachWebControlToView puts its WinForms control into the
 * grid. The shared "contextMenu" resource is refreshed each time the web control asks for it, so
 * the zoom, mode and parameters items match the controller. Cleanup and Dispose unsubscribe,
 * release the web control and dispose the host.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms.Integration;
using Prism.Events;
using PrilaDex.App.Interfaces;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Controls.WebControl;
using PrilaDex.App.Interfaces.Services;
using PrilaDex.App.Interfaces.Events;
using PrilaDex.Common.Wpf.Commands;
using Task = System.Threading.Tasks.Task;

namespace PrilaDex.Common.Controls
{
	/// <summary>
	/// Kontrolka podglądu dokumentu
	/// </summary>
	public partial class HtmlPreviewControl : UserControl, IHasControlParams, IDisposable
	{
		#region Fields

		private const string ParametersMenuItemText = "Parametry...";
		private IHtmlPreviewController htmlPreviewController;
		private EventPubSubManager SignalManager;
		private IWebControlService WebControl;
		/// <summary>
		/// Holds the provider given while the preview is hidden; Navigate(object) resets it to null
		/// on every call.
		/// </summary>
		private Func<CancellationTokenSource, object> DataProvider;
		private bool disposedValue;

		#endregion

		/// <summary>
		/// Reads fall back to 1.0 until a controller is set, but the setter assumes Initialize has
		/// already stored one.
		/// </summary>
		private double ZoomFactor
		{
			get => htmlPreviewController?.ZoomFactor ?? 1.0;
			set { htmlPreviewController.ZoomFactor = value; }
		}

		private bool IsPreviewDisplayed
		{
			get => htmlPreviewController?.IsPreviewDisplayed ?? false;
		}

		private bool IsViewInitialized
		{
			// Initialization is tied only to a controller being stored, so Initialize does its
			// work on the first call alone.
			get => htmlPreviewController != null;
		}

		#region Construction and destruction

		public HtmlPreviewControl()
		{
			InitializeComponent();
		}

		#endregion

		/// <summary>
		/// Runs on every menu open against the same menu instance: it removes the last-found
		/// parameters item and any trailing separator, then re-adds both only if the controller has
		/// user parameters, so items never pile up.
		/// </summary>
		private void PrepeareContextMenu(ContextMenu cm)
		{
			for (int i = cm.Items.Count - 1; i >= 0; i--)
			{
				MenuItem item = cm.Items[i] as MenuItem;
				if (item != null && object.Equals(item.Header, ParametersMenuItemText))
				{
					cm.Items.RemoveAt(i);
					break;
				}
			}
			if (cm.Items.Count > 0 && cm.Items[cm.Items.Count - 1] is Separator)
			{
				cm.Items.RemoveAt(cm.Items.Count - 1);
			}
			if (htmlPreviewController.HasUserParameters)
			{
				cm.Items.Add(new Separator());
				cm.Items.Add(new MenuItem { 
					Header = ParametersMenuItemText, 
					Command = new RelayCommand(ob => htmlPreviewController.ShowUserParameters(), ob => true) 
				});
			}
		}

		#region WebControl HTML preview events

		/// <summary>
		/// Obsługa tworzenia nowego menu kontekstowego
		/// </summary>
		/// <param name="sender">Kontrolka</param>
		/// <param name="e">Argumenty</param>
		private void WebControl_ContextMenuCreateEvent(object sender, EventArgs e)
		{
			// Check states are set before IsOpen so the menu shows the current zoom and mode; a
			// null controller mode leaves the mode item untouched.
			if (this.FindResource("contextMenu") is ContextMenu cm)
			{
				PrepeareContextMenu(cm);
				CheckZoom(ZoomFactor);
				CheckMode(htmlPreviewController?.IsFloatingWindowMode);
				cm.PlacementTarget = this.rootGrid;
				cm.IsOpen = true;
			}
		}
		#endregion

		#region Menu events

		/// <summary>
		/// Printing of preview
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void MenuItem_Print(object sender, RoutedEventArgs e)
		{
			this.WebControl?.Print();
		}

		/// <summary>
		/// Event handler for "Floating window mode checked"
		/// </summary>
		/// <param name="sender">MenuItem</param>
		/// <param name="e">EventArgs</param>
		private void MenuItem_FloatingWindowMode_Checked(object sender, RoutedEventArgs e)
		{
			htmlPreviewController.IsFloatingWindowMode = true;
		}

		/// <summary>
		/// Event handler for "Floating window mode Unchecked"
		/// </summary>
		/// <param name="sender">MenuItem</param>
		/// <param name="e">EventArgs</param>
		private void MenuItem_FloatingWindowMode_Unchecked(object sender, RoutedEventArgs e)
		{
			htmlPreviewController.IsFloatingWindowMode = false;
		}

		/// <summary>
		/// Zmiana rozmiaru o 125%
		/// </summary>
		/// <param name="sender">Kontrolka</param>
		/// <param name="e">Argumenty</param>
		private void MenuItem_Zoom125(object sender, RoutedEventArgs e)
		{
			SetZoom(1.25);
		}

		/// <summary>
		/// Zmiana rozmiaru o 100%
		/// </summary>
		/// <param name="sender">Kontrolka</param>
		/// <param name="e">Argumenty</param>
		private void MenuItem_Zoom100(object sender, RoutedEventArgs e)
		{
			SetZoom(1.0);
		}

		/// <summary>
		/// Zmiana rozmiaru o 75%
		/// </summary>
		/// <param name="sender">Kontrolka</param>
		/// <param name="e">Argumenty</param>
		private void MenuItem_Zoom75(object sender, RoutedEventArgs e)
		{
			SetZoom(0.75);
		}

		/// <summary>
		/// Zmiana rozmiaru o 50%
		/// </summary>
		/// <param name="sender">Kontrolka</param>
		/// <param name="e">Argumenty</param>
		private void MenuItem_Zoom50(object sender, RoutedEventArgs e)
		{
			SetZoom(0.50);
		}

		#endregion

		#region Event subscribing methods

		private void HtmlPreview_Update(HtmlPreviewUpdateEvent obj)
		{
			// An empty DataName acts as a broadcast to every preview; otherwise only the control
			// whose controller has the same DataName reacts.
			if (string.IsNullOrEmpty(obj.DataName) || string.Equals(obj.DataName, htmlPreviewController.DataName))
			{
				htmlPreviewController.ChangeState(obj.ShowPreview, false);
			}
		}

		#endregion

		/// <summary>
		/// Later calls return true without replacing the controller or subscribing again. When the
		/// preview is already displayed, the control is created with no follow-up action, so
		/// nothing is attached to the grid until a Navigate call.
		/// </summary>
		public bool Initialize(IHtmlPreviewController htmlPreviewController, IEventAggregator eventAggregator)
		{
			if (!IsViewInitialized)
			{
				this.htmlPreviewController = htmlPreviewController;
				if (eventAggregator != null)
				{
					SignalManager = EventPubSubManager.Create(eventAggregator);
					SignalManager?.Subscribe<HtmlPreviewUpdateEvent>(HtmlPreview_Update);
				}

				if (IsPreviewDisplayed)
				{
					CreateControl(null);
				}
				this.htmlPreviewController.ChangeState(IsPreviewDisplayed, true);
			}

			return true;
		}

		#region Preview Control Methods

		/// <summary>
		/// Wyświetlenie dowolnego HTML
		/// </summary>
		/// <param name="html"></param>
		public void Navigate(object html)
		{
			// Every exception is swallowed; a null argument only clears DataProvider, and a value
			// that is neither string nor Uri attaches the control without navigating.
			try
			{
				DataProvider = null;
				if (html != null)
				{
					Action navigateAction = () =>
					{
						AttachWebControlToView();
						if (html is string str)
						{
							this.WebControl.NavigateToString(str);
						}
						else if (html is Uri uri)
						{
							this.WebControl.Navigate(uri.IsAbsoluteUri ? uri.AbsoluteUri : uri.AbsolutePath);
						}
					};

					// If the control is missing, the action runs later on the dispatcher after
					// GetControl; otherwise it runs immediately on the caller's thread.
					if (this.WebControl == null)
					{
						CreateControl(navigateAction);
					}
					else
					{
						navigateAction.Invoke();
					}
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// While the preview is shown, the provider is called synchronously with the given token
		/// source and its result is navigated to; otherwise only the provider is kept.
		/// </summary>
		public void Navigate(Func<CancellationTokenSource, object> dataProvider, CancellationTokenSource cts)
		{
			if (IsPreviewDisplayed)
			{
				Navigate(dataProvider(cts));
			}
			else
			{
				DataProvider = dataProvider;
			}
		}

		/// <summary>
		/// Destruction
		/// </summary>
		public void Cleanup()
		{
			// Captured before the web control is released, because the host count decides both the
			// argument to WebControl.Cleanup and whether the host is disposed afterwards.
			bool wfhExists = this.rootGrid.Children.Count > 0;
			if (this.SignalManager != null)
			{
				// The using block disposes the manager right after it unsubscribes.
				using (this.SignalManager)
				{
					this.SignalManager.Unsubscribe();
					this.SignalManager = null;
				}
			}

			if (this.WebControl != null)
			{
				this.WebControl.Visible = false;
				this.WebControl.ContextMenuCreateEvent -= WebControl_ContextMenuCreateEvent;
				this.WebControl.Cleanup(!wfhExists);
				this.WebControl = null;
			}
			if (wfhExists)
			{
				WindowsFormsHost wfh = this.rootGrid.Children[0] as WindowsFormsHost;
				this.rootGrid.Children.RemoveAt(0);
				wfh?.Dispose();
			}
		}
		#endregion


		private void CreateControl(Action initializeAction)
		{
			if (this.WebControl == null)
			{
				// The service is assigned synchronously so a second call sees it and creates
				// nothing more; GetControl is deferred through Task.Run and Dispatcher.Invoke so
				// it runs on the UI thread after the current work.
				this.WebControl = new WebControlService(new WebControlPreferenceService());
				Task.Run(() =>
				{
					System.Windows.Application.Current.Dispatcher.Invoke(() =>
					{
						try
						{
							this.WebControl.GetControl();
							initializeAction?.Invoke();
						}
						catch
						{
						}
					});
				});
			}
		}

		private void AttachWebControlToView()
		{
			// Attaches at most once, since any existing grid child blocks it; the context menu
			// handler is hooked here and the stored zoom is pushed to the new control.
			if (this.WebControl != null && this.rootGrid.Children.Count == 0)
			{
				var wfh = new WindowsFormsHost();
				var wc = this.WebControl.GetControl() as System.Windows.Forms.Control;
				if (wc != null)
				{
					wfh.Child = wc;
					this.rootGrid.Children.Add(wfh);
					this.WebControl.ContextMenuCreateEvent += new EventHandler(WebControl_ContextMenuCreateEvent);
					SetZoom(ZoomFactor);
				}
			}
		}

		private void DestroyControl()
		{
			// Removes children from the front until the grid is empty and disposes each one that
			// is IDisposable.
			while (0 < this.rootGrid.Children.Count)
			{
				var element = this.rootGrid.Children[0];
				this.rootGrid.Children.RemoveAt(0);
				if (element is IDisposable disposable)
				{
					disposable.Dispose();
				}
			}
		}

		/// <summary>
		/// Changing the browser size
		/// </summary>
		/// <param name="value"></param>
		private void SetZoom(double value)
		{
			// With no web control the call does nothing, and the zoom is not stored in the
			// controller either; the web control is updated only when its factor differs.
			if (this.WebControl != null)
			{
				ZoomFactor = value;
				if (this.WebControl.ZoomFactor != value)
				{
					this.WebControl.ZoomFactor = value;
				}
			}
		}

		/// <summary>
		/// Checking the browser size
		/// </summary>
		/// <param name="value"></param>
		private void CheckZoom(double value)
		{
			if (this.FindResource("contextMenu") is ContextMenu cm)
			{
				// The factor becomes a truncated percent, e.g. 0.75 gives "75" and 1.25 gives
				// "125", and is matched against menu item names.
				CheckZoom(cm, ((int)(value * 100.0)).ToString());
			}
		}

		/// <summary>
		/// Recurses into each MenuItem so zoom items inside submenus are also checked or unchecked.
		/// </summary>
		private void CheckZoom(ItemsControl ic, string zoom)
		{
			foreach (var item in ic.Items)
			{
				if (item is MenuItem mi)
				{
					if (mi.Name.StartsWith("miZoom") && mi.IsCheckable)
					{
						mi.IsChecked = mi.Name.Contains(zoom);
					}
					CheckZoom(mi, zoom);
				}
			}
		}

		/// <summary>
		/// Check floating window mode
		/// </summary>
		/// <param name="isFloatingWindowMode"></param>
		private void CheckMode(bool? isFloatingWindowMode)
		{
			if (isFloatingWindowMode.HasValue)
			{
				if (this.FindResource("contextMenu") is ContextMenu cm)
				{
					CheckMode(cm, isFloatingWindowMode.Value);
				}
			}
		}

		/// <summary>
		/// Unlike the zoom check, this looks only at top-level items and stops at the first
		/// checkable item named "miMode".
		/// </summary>
		private void CheckMode(ItemsControl ic, bool isFloatingWindowMode)
		{
			foreach (var item in ic.Items)
			{
				if (item is MenuItem mi)
				{
					if (mi.Name.Equals("miMode") && mi.IsCheckable)
					{
						mi.IsChecked = isFloatingWindowMode;
						break;
					}
				}
			}
		}

		#region IHasControlParams realization

		/// <summary>
		/// Parametry kontrolki
		/// </summary>
		public ControlParams ControlParams { get; set; }
		#endregion

		#region Disposable pattern
		/// <summary>
		/// disposedValue makes repeat calls no-ops; Cleanup runs only when disposing, but the
		/// controller reference is dropped in both cases.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (!disposedValue)
			{
				if (disposing)
				{
					Cleanup();
				}
				htmlPreviewController = null;
				disposedValue = true;
			}
		}
		public void Dispose()
		{
			Dispose(disposing: true);
			GC.SuppressFinalize(this);
		}
		#endregion

	}
}

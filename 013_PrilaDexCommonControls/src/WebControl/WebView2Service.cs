/*
 * Hosts a WinForms WebView2 browser so callers can show URIs or HTML strings, print, zoom, and
 * hear about context-menu clicks and finished navigations. GetControl creates the control and
 * starts core initialization. Until the initialization handler runs, navigation requests are only
 * stored, and that handler replays the last one after applying settings and injecting the
 * mouse-event script. HTML is hashed with SHA-256 so identical content is skipped. Large or
 * rejected HTML is written to a temporary file and opened by path, and those files are deleted
 * after later navigations complete or on Cleanup.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using MsWebView2 = Microsoft.Web.WebView2;
using PrilaDex.App.Interfaces;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Interfaces.StaticDependenciesWrappers.Windows;

namespace PrilaDex.Common.Controls.WebControl
{
	public class WebView2Service : IWebControlService
	{
		readonly IPathWrapper pathWrapper;
		readonly IFileWrapper fileWrapper;

		/// <summary>
		/// Compared against the string's character count, not its encoded byte size, so content of
		/// 2,097,152 characters or more goes to a temporary file.
		/// </summary>
		const int
			WebViewMemoryLimitation = 2 * 1024 * 1024;  // 2MB

		const int
			CollectGCStep = 10;  // Do a memory garbage collection every 10 navigations if there are no temporary files to remove

		MsWebView2.WinForms.WebView2 WebControl;
		/// <summary>
		/// SHA-256 digest of the HTML last handed to DoNavigate, null until then; it is used to
		/// skip repeated content and to keep the current page's temporary file from deletion.
		/// </summary>
		byte[] CurrentMessageSignature;

		/// <summary>
		/// Used only by ByteArrayCompare, after the lengths are known to match.
		/// </summary>
		[DllImport("msvcrt.dll", EntryPoint = "memcmp", CallingConvention = CallingConvention.Cdecl)]
		private static extern int memcmp(byte[] b1, byte[] b2, long count);


		public WebView2Service(IPathWrapper pathWrapper, IFileWrapper fileWrapper)
		{
			this.pathWrapper = pathWrapper;
			this.fileWrapper = fileWrapper;
		}

		string CacheFolder
		{
			get
			{
				return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Symfonia", "WebView2");
			}
		}

		/// <summary>
		/// Holds either a Uri or an HTML string requested before CoreWebView2 existed; each new
		/// early request overwrites the previous one.
		/// </summary>
		object InitialMessageToNavigate = string.Empty;
		/// <summary>
		/// Pairs each temporary file's content digest with its path; guarded by locking the list
		/// itself.
		/// </summary>
		List<Tuple<byte[], string>> TemporaryHtmlFiles = new List<Tuple<byte[], string>>();

		/// <summary>
		/// Both listeners post a JSON object with a Key and screen coordinates, but only messages
		/// containing "contextmenu" raise an event here.
		/// </summary>
		string DefaultScript = @"
document.addEventListener('contextmenu', function (event)
{
    let jsonObject =
    {
        Key: 'contextmenu',
        Value:
        {
            X: event.screenX,
            Y: event.screenY
        }
    };
    window.chrome.webview.postMessage(jsonObject);
});

document.addEventListener('mousedown', function (event)
{
    let jsonObject =
    {
        Key: 'mousedown',
        Value:
        {
            X: event.screenX,
            Y: event.screenY
        }
    };
    window.chrome.webview.postMessage(jsonObject);
});
";

		public event EventHandler ContextMenuCreateEvent;
		public event EventHandler NavigationCompletedEvent;

		public double ZoomFactor
		{
			get { return WebControl?.ZoomFactor ?? 1; }
			set { if (WebControl != null) WebControl.ZoomFactor = value; }
		}

		public bool Visible
		{
			get { return WebControl?.Visible ?? false; }
			set { if (WebControl != null) WebControl.Visible = value; }
		}

		/// <summary>
		/// Without a signature argument, every tracked temporary file is deleted. When disposing,
		/// the using block disposes the instance it captured even though the field is cleared
		/// inside it.
		/// </summary>
		public void Cleanup(bool dispose)
		{
			if (WebControl != null)
			{
				WebControl.WebMessageReceived -= WebControl_WebMessageReceived;
				WebControl.NavigationCompleted -= WebControl_NavigationCompleted;
				WebControl.CoreWebView2InitializationCompleted -= WebControl_CoreWebView2InitializationCompleted;

				DeleteTemporaryHtmlFiles();

				if (dispose)
				{
					using (WebControl)
					{
						WebControl = null;
					}
				}
				else
					WebControl = null;
			}
		}
		
		/// <summary>
		/// EnsureCoreWebView2Async is not awaited, so the returned control may not have a
		/// CoreWebView2 yet; Navigate and NavigateToString cover that gap by storing the request.
		/// </summary>
		public object GetControl()
		{
			if (WebControl == null)
			{
				WebControl = new MsWebView2.WinForms.WebView2();
				WebControl.CoreWebView2InitializationCompleted += WebControl_CoreWebView2InitializationCompleted;
				var createTask = MsWebView2.Core.CoreWebView2Environment.CreateAsync(null, CacheFolder, new MsWebView2.Core.CoreWebView2EnvironmentOptions());
				createTask.Wait();
				WebControl.EnsureCoreWebView2Async(createTask.Result);
			}

			return WebControl;
		}
		
		public void Navigate(string uri)
		{
			if (WebControl?.CoreWebView2 == null)
				InitialMessageToNavigate = new Uri(uri);
			else
				WebControl.CoreWebView2.Navigate(uri);
		}

		public void NavigateToString(string htmlContent)
		{
			if (WebControl?.CoreWebView2 == null)
				InitialMessageToNavigate = htmlContent;
			else
			{
				// Example: on the first call, empty input becomes the blank document and is shown.
				// Once some page has been shown, empty input returns here without changing it.
				var emptyContent = string.IsNullOrWhiteSpace(htmlContent);
				if (emptyContent)
					htmlContent = "<!DOCTYPE html><html />";  // For the control to still work after a call to .Stop()

				var newMessageSignature = CalculateMessageDigest(htmlContent);
				if (MessageDigestCompare(newMessageSignature, CurrentMessageSignature) ||  // No need to do a thing if the message is the same
					(emptyContent && CurrentMessageSignature != null))
					return;

				DoNavigate(htmlContent, newMessageSignature);
			}
		}

		void DoNavigate(string htmlContent, byte[] signature)
		{
			CurrentMessageSignature = signature;
			// Content below the limit is tried in memory first; any exception falls through to the
			// temporary-file path.
			if (htmlContent.Length < WebViewMemoryLimitation)
			{
				try
				{
					WebControl.CoreWebView2.NavigateToString(htmlContent);
					return;
				}
				catch
				{
					// Something didn't work out - devolve to using temporary files instead
				}
			}

			try
			{
				lock (TemporaryHtmlFiles)
				{
					// The file path resolves to the public Navigate(string) overload and is opened
					// as a location.
					Navigate(PrepeareFileToBrowse(htmlContent, signature));
				}
			}
			catch
			{
				// Do nothing
			}
		}

		string PrepeareFileToBrowse(string htmlContent, byte[] signature)
		{
			var pathName = pathWrapper.Combine(pathWrapper.GetTempPath(), string.Format("{0}.html", Guid.NewGuid()));

			fileWrapper.WriteAllText(pathName, htmlContent);
			TemporaryHtmlFiles.Add(new Tuple<byte[], string>(signature, pathName));

			 return pathName;
		}

		/// <summary>
		/// Replays a stored request. A Uri is turned back into a string, and HTML goes through the
		/// digest check.
		/// </summary>
		void Navigate(object obj)
		{
			if (obj is Uri uri)
				Navigate(uri.IsAbsoluteUri ? uri.AbsoluteUri : uri.AbsolutePath);
			if (obj is string html)
				NavigateToString(html);
		}

		public void Print()
		{
			WebControl.CoreWebView2.ExecuteScriptAsync("window.print();");
		}

		/// <summary>
		/// The script is registered before the stored request is replayed, so the first document
		/// already reports mouse events. The default empty string replays as the blank document.
		/// </summary>
		private async void WebControl_CoreWebView2InitializationCompleted(object sender, MsWebView2.Core.CoreWebView2InitializationCompletedEventArgs e)
		{
			WebControl.WebMessageReceived += WebControl_WebMessageReceived;
			WebControl.NavigationCompleted += WebControl_NavigationCompleted;

			WebControl.CoreWebView2.Settings.IsScriptEnabled = true;
			WebControl.CoreWebView2.Settings.IsWebMessageEnabled = true;
			WebControl.CoreWebView2.Settings.AreDefaultScriptDialogsEnabled = false;
			WebControl.CoreWebView2.Settings.IsStatusBarEnabled = false;
			WebControl.CoreWebView2.Settings.AreDevToolsEnabled = false;
			WebControl.CoreWebView2.Settings.AreDefaultContextMenusEnabled = false;
			WebControl.CoreWebView2.Settings.AreHostObjectsAllowed = true;
			WebControl.CoreWebView2.Settings.IsZoomControlEnabled = true;
			WebControl.CoreWebView2.Settings.IsBuiltInErrorPageEnabled = true;

			await WebControl.CoreWebView2.AddScriptToExecuteOnDocumentCreatedAsync(DefaultScript);

			Navigate(InitialMessageToNavigate);
		}

		void DeleteTemporaryHtmlFiles(byte[] skipedSignature = null)
		{
			lock (TemporaryHtmlFiles)
			{
				for (var i = 0; i < TemporaryHtmlFiles.Count; ++i)
				{
					try
					{
						var data = TemporaryHtmlFiles[i];
						if (skipedSignature == null || !MessageDigestCompare(skipedSignature, data.Item1))
						{
							fileWrapper.Delete(data.Item2);
							// Stepping i back keeps the index on the item that moved into the
							// removed slot. A failed delete leaves the entry in the list for a
							// later pass.
							TemporaryHtmlFiles.RemoveAt(i--);
						}
					}
					catch { }
				}
			}
		}

		void WebControl_NavigationCompleted(object sender, MsWebView2.Core.CoreWebView2NavigationCompletedEventArgs e)
		{
			// Evaluated before deletion, so it reflects files still pending. With no files,
			// navigation IDs 10, 20, 30 and so on trigger a collection.
			var collectGC = TemporaryHtmlFiles.Count > 0 ||
							(e.NavigationId % CollectGCStep) == 0;

			// Files whose digest matches the current content survive, so the page currently shown
			// from a file keeps its source.
			DeleteTemporaryHtmlFiles(CurrentMessageSignature);

			if (e.IsSuccess)
				NavigationCompletedEvent?.Invoke(this, new EventArgs());

			if (collectGC)
				MemoryCleanupHelper.Collect(false);
		}

		private void WebControl_WebMessageReceived(object sender, MsWebView2.Core.CoreWebView2WebMessageReceivedEventArgs e)
		{
			// A plain substring test on the raw JSON, so any message whose text contains
			// "contextmenu" qualifies.
			if (e.WebMessageAsJson.Contains("contextmenu"))
			{
				ContextMenuCreateEvent?.Invoke(this, new EventArgs());
			}
		}

		static byte[] CalculateMessageDigest(string originalMessage)
		{
			var sha = SHA256.Create();
			return sha.ComputeHash(Encoding.UTF8.GetBytes(originalMessage));
		}

		static bool MessageDigestCompare(byte[] s1, byte[] s2)
		{
			// Two null digests count as equal; a single null never matches.
			return s1 == null && s2 == null ||
					 (s1 != null && s2 != null && ByteArrayCompare(s1, s2));
		}

		static bool ByteArrayCompare(byte[] b1, byte[] b2)
		{
			return b1.Length == b2.Length && memcmp(b1, b2, b1.Length) == 0;
		}
	}
}

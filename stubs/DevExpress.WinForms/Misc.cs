// Stand-ins for the smaller DevExpress WinForms families the screens touch: docking (DockManager, DockPanel,
// DocumentManager with a tabbed view), the rich-text, PDF and spreadsheet viewers (plain viewers of the loaded
// bytes), the splash-screen manager (a wait form), the image cache, and the namespaces the parts import
// without using a type from them.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DevExpress.Utils.Menu;

namespace DevExpress.XtraBars.Docking
{
    public enum DockingStyle { Float, Top, Bottom, Left, Right, Fill }
    public enum DockVisibility { Visible, Hidden, AutoHide }

    public class DockingOptions
    {
        public bool ShowAutoHideButton { get; set; } = true;
        public bool ShowCloseButton { get; set; } = true;
        public bool ShowMaximizeButton { get; set; } = true;
    }

    public class DockPanelOptions : DockingOptions
    {
        public bool AllowDockAsTabbedDocument { get; set; } = true;
        public bool AllowDockBottom { get; set; } = true;
        public bool AllowDockFill { get; set; } = true;
        public bool AllowDockRight { get; set; } = true;
        public bool AllowDockTop { get; set; } = true;
        public bool AllowFloating { get; set; } = true;
        public bool FloatOnDblClick { get; set; } = true;
    }

    /// <summary>A side panel docked to its form (its DockingStyle maps to Dock).</summary>
    public class DockPanel : Panel
    {
        DockingStyle dock;
        /// <summary>
        /// Float maps to DockStyle.None here, so a floating panel stays inside its form. DevExpress
        /// instead opens a floating panel in its own float window.
        /// </summary>
        public new DockingStyle Dock { get => dock; set { dock = value; base.Dock = value == DockingStyle.Top ? DockStyle.Top : value == DockingStyle.Bottom ? DockStyle.Bottom : value == DockingStyle.Left ? DockStyle.Left : value == DockingStyle.Right ? DockStyle.Right : value == DockingStyle.Fill ? DockStyle.Fill : DockStyle.None; } }
        public Guid ID { get; set; }
        public DockPanelOptions Options { get; } = new DockPanelOptions();
        public Size OriginalSize { get; set; }
        /// <summary>
        /// Reading Visibility gives only Visible or Hidden, and setting AutoHide just shows the
        /// panel. DevExpress collapses an auto-hidden panel to a tab at the form's edge.
        /// </summary>
        public DockVisibility Visibility { get => Visible ? DockVisibility.Visible : DockVisibility.Hidden; set => Visible = value != DockVisibility.Hidden; }
        public ControlContainer ControlContainer => Controls.OfType<ControlContainer>().FirstOrDefault();
    }

    public class ControlContainer : Panel
    {
        public ControlContainer() { Dock = DockStyle.Fill; }
    }

    public class DockPanelCollection : Collection<DockPanel>
    {
        public void AddRange(DockPanel[] panels) { foreach (var p in panels) Add(p); }
    }

    /// <summary>Puts its root panels on its form.</summary>
    public class DockManager : Component, ISupportInitialize
    {
        public DockManager() { }
        public DockManager(IContainer container) { container?.Add(this); }
        public ContainerControl Form { get; set; }
        public IDXMenuManager MenuManager { get; set; }
        public DockingOptions DockingOptions { get; } = new DockingOptions();
        public DockPanelCollection RootPanels { get; } = new DockPanelCollection();
        public List<string> TopZIndexControls { get; } = new List<string>();
        public void BeginInit() { }
        public void EndInit() { if (Form != null) foreach (var p in RootPanels) if (p.Parent == null) Form.Controls.Add(p); }
    }
}

namespace DevExpress.XtraBars
{
    public partial class BarManager
    {
        public DevExpress.XtraBars.Docking.DockManager DockManager { get; set; }
    }

    public class TabFormControl : Control { }
}

namespace DevExpress.XtraBars.Navigation
{
    public class TileNavPane : Control { }
    public class OfficeNavigationBar : Control { }
}

namespace DevExpress.XtraBars.Docking2010
{
    using DevExpress.XtraBars.Docking2010.Views;

    public class ViewEventArgs : EventArgs
    {
        public ViewEventArgs(BaseView view) { View = view; }
        public BaseView View { get; }
    }
    public delegate void ViewEventHandler(object sender, ViewEventArgs e);

    public class ViewCollection : Collection<BaseView>
    {
        public void AddRange(BaseView[] views) { foreach (var v in views) Add(v); }
    }

    /// <summary>Shows its view's documents in its container control.</summary>
    public class DocumentManager : Component, ISupportInitialize
    {
        BaseView view;
        public DocumentManager() { }
        public DocumentManager(IContainer container) { container?.Add(this); }
        public ContainerControl ContainerControl { get; set; }
        public IDXMenuManager MenuManager { get; set; }
        public ViewCollection ViewCollection { get; } = new ViewCollection();
        public BaseView View { get => view; set { view = value; if (value != null) value.Manager = this; ViewChanged?.Invoke(this, new ViewEventArgs(value)); } }
        public event ViewEventHandler ViewChanged;
        public void BeginInit() { }
        public void EndInit() { if (view != null && ContainerControl != null && view.Host.Parent == null) { ContainerControl.Controls.Add(view.Host); view.Host.BringToFront(); } }
    }
}

namespace DevExpress.XtraBars.Docking2010.Views
{
    public class DocumentContainer
    {
        public object Element { get; set; }
    }

    /// <summary>Closes and activates the documents of a view.</summary>
    public class DocumentController
    {
        readonly BaseView view;
        internal DocumentController(BaseView view) { this.view = view; }
        public void CloseAll() { foreach (var d in view.Documents.ToList()) view.Controller_Close(d); }
        public bool Close(BaseDocument document) { view.Controller_Close(document); return true; }
        public bool Activate(BaseDocument document) { view.ActivateDocument(document.Control); return true; }
    }

    public class BaseDocument
    {
        internal BaseDocument(Control control, TabPage page) { Control = control; Page = page; }
        public Control Control { get; }
        internal TabPage Page { get; }
        public Form Form => Control.FindForm();
        public bool IsVisible => Page.Parent != null && ((TabControl)Page.Parent).SelectedTab == Page;
        public string Caption { get => Page.Text; set => Page.Text = value; }
        public object Tag { get; set; }
    }

    /// <summary>A view of documents: each document a tab page holding its control.</summary>
    public class BaseView : Component, ISupportInitialize
    {
        internal readonly TabControl Host = new TabControl { Dock = DockStyle.Fill };
        readonly List<BaseDocument> documents = new List<BaseDocument>();
        public BaseView() { }
        public BaseView(IContainer container) { container?.Add(this); }
        public DocumentManager Manager { get; internal set; }
        public DocumentController Controller => new DocumentController(this);
        public DocumentContainer RootContainer { get; } = new DocumentContainer();
        public IReadOnlyList<BaseDocument> Documents => documents;
        public BaseDocument ActiveDocument => documents.FirstOrDefault(d => d.Page == Host.SelectedTab);
        public BaseDocument AddDocument(Control control)
        {
            var page = new TabPage(control.Text);
            control.Dock = DockStyle.Fill;
            page.Controls.Add(control);
            Host.TabPages.Add(page);
            var d = new BaseDocument(control, page);
            documents.Add(d);
            Host.SelectedTab = page;
            return d;
        }
        public void ActivateDocument(Control control) { var d = documents.FirstOrDefault(x => x.Control == control); if (d != null) Host.SelectedTab = d.Page; }
        public void Controller_Close(BaseDocument document) { documents.Remove(document); Host.TabPages.Remove(document.Page); }
        public void BeginInit() { }
        public void EndInit() { }
    }
}

namespace DevExpress.XtraBars.Docking2010.Views.Tabbed
{
    public class TabbedView : DevExpress.XtraBars.Docking2010.Views.BaseView
    {
        public TabbedView() { }
        public TabbedView(IContainer container) : base(container) { }
    }
}

namespace DevExpress.XtraBars.Docking2010.Views.Widget { internal static class Namespace { } }

namespace DevExpress.XtraRichEdit
{
    public enum DocumentFormat { Undefined, PlainText, Rtf, Html, OpenXml, Doc, OpenDocument }

    /// <summary>A text editor for documents: plain text and RTF are edited in a RichTextBox; others are kept as bytes.</summary>
    public class RichEditControl : RichTextBox
    {
        byte[] raw;
        DocumentFormat format;
        public void LoadDocument(Stream stream, DocumentFormat documentFormat)
        {
            using (var ms = new MemoryStream()) { stream.CopyTo(ms); raw = ms.ToArray(); }
            format = documentFormat;
            if (documentFormat == DocumentFormat.Rtf) try { Rtf = Encoding.UTF8.GetString(raw); return; } catch (ArgumentException) { }
            // HTML, DOCX, DOC and ODT documents load as empty text in this stub, while DevExpress
            // parses and shows them. Their bytes stay in raw and are written back unchanged by
            // SaveDocument for those formats.
            Text = documentFormat == DocumentFormat.PlainText || documentFormat == DocumentFormat.Undefined ? Encoding.UTF8.GetString(raw) : "";
        }
        /// <summary>Loads a file, its format told by the file's extension.</summary>
        public void LoadDocument(string fileName)
        {
            DocumentFormat f;
            switch (Path.GetExtension(fileName).ToUpperInvariant())
            {
                case ".RTF": f = DocumentFormat.Rtf; break;
                case ".TXT": case ".INI": case ".XML": case ".CSV": case ".LOG": f = DocumentFormat.PlainText; break;
                case ".HTM": case ".HTML": f = DocumentFormat.Html; break;
                case ".DOCX": f = DocumentFormat.OpenXml; break;
                case ".DOC": f = DocumentFormat.Doc; break;
                case ".ODT": f = DocumentFormat.OpenDocument; break;
                default: f = DocumentFormat.Undefined; break;
            }
            using (var stream = File.OpenRead(fileName)) LoadDocument(stream, f);
        }
        /// <summary>Opens the document text for printing.</summary>
        public void ShowPrintPreview() { var d = new PrintPreviewDialog(); var doc = new System.Drawing.Printing.PrintDocument(); doc.PrintPage += (s, e) => e.Graphics.DrawString(Text, Font, Brushes.Black, e.MarginBounds); d.Document = doc; d.ShowDialog(); }
        public void SaveDocument(Stream stream, DocumentFormat documentFormat)
        {
            var bytes = documentFormat == DocumentFormat.Rtf ? Encoding.UTF8.GetBytes(Rtf) : documentFormat == DocumentFormat.PlainText ? Encoding.UTF8.GetBytes(Text) : raw ?? new byte[0];
            stream.Write(bytes, 0, bytes.Length);
        }
        /// <summary>
        /// Returns true without writing anything. DevExpress saves to the document's file and
        /// returns whether the save happened.
        /// </summary>
        public bool SaveDocument() => true;
    }
}

namespace DevExpress.XtraPdfViewer
{
    public enum PdfNavigationPaneVisibility { Default, Hidden, Visible, Collapsed, Expanded }
    public enum PdfNavigationPanePageVisibility { All, Attachments, Bookmarks, Thumbnails, None }
    public enum PdfZoomMode { Custom, ActualSize, PageLevel, FitToWidth, FitToVisible }
    public enum PdfCursorMode { SelectTool, HandTool, MarqueeZoom }

    /// <summary>Keeps the loaded PDF and opens it in the system viewer on request (there is no PDF renderer).</summary>
    public class PdfViewer : Control
    {
        public PdfNavigationPaneVisibility NavigationPaneInitialVisibility { get; set; }
        public PdfNavigationPaneVisibility NavigationPaneVisibility { get; set; }
        public PdfNavigationPanePageVisibility NavigationPanePageVisibility { get; set; }
        public bool ReadOnly { get; set; }
        public bool DetachStreamAfterLoadComplete { get; set; }
        public PdfZoomMode ZoomMode { get; set; }
        public PdfCursorMode CursorMode { get; set; }
        /// <summary>
        /// Does nothing in this stub, while DevExpress builds a ribbon holding the viewer's
        /// commands.
        /// </summary>
        public void CreateRibbon() { }
        public void SaveDocument(Stream stream) { if (Document != null) stream.Write(Document, 0, Document.Length); }
        public IDXMenuManager MenuManager { get; set; }
        public byte[] Document { get; private set; }
        public void LoadDocument(Stream stream) { using (var ms = new MemoryStream()) { stream.CopyTo(ms); Document = ms.ToArray(); } Invalidate(); }
        public void LoadDocument(string path) { Document = File.ReadAllBytes(path); Invalidate(); }
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // No pages are rendered here, only the byte count as text. The DevExpress viewer draws
            // the document's pages.
            if (Document != null) TextRenderer.DrawText(e.Graphics, "PDF: " + Document.Length + " B", Font, ClientRectangle, ForeColor);
        }
    }
}

namespace DevExpress.Spreadsheet
{
    public enum DocumentFormat { Undefined, Xlsx, Xls, Csv, Text, OpenXml }

    public class SheetColumn
    {
        public int WidthInPixels { get; set; }
    }

    /// <summary>A sheet: imports a table's rows into its workbook.</summary>
    public class Worksheet
    {
        readonly Workbook book;
        internal Worksheet(Workbook book) { this.book = book; }
        public SheetColumns Columns { get; } = new SheetColumns();
        public void Import(System.Data.DataTable table, bool addHeader, int firstRow, int firstColumn)
        {
            // firstRow and firstColumn are ignored, and rows are appended to the workbook's one
            // shared row list. DevExpress places the table starting at the given cell of this
            // sheet.
            if (addHeader) book.Rows.Add(table.Columns.Cast<System.Data.DataColumn>().Select(c => c.Caption).ToArray());
            foreach (System.Data.DataRow r in table.Rows) book.Rows.Add(r.ItemArray.Select(v => Convert.ToString(v)).ToArray());
        }
    }

    public class SheetColumns
    {
        readonly Dictionary<int, SheetColumn> columns = new Dictionary<int, SheetColumn>();
        public SheetColumn this[int index] => columns.TryGetValue(index, out var c) ? c : columns[index] = new SheetColumn();
    }

    /// <summary>A workbook: its sheets' cells, saved as CSV text.</summary>
    public class Workbook : IDisposable
    {
        public Workbook() { Worksheets = new List<Worksheet> { new Worksheet(this) }; }
        public List<string[]> Rows { get; } = new List<string[]>();
        public List<Worksheet> Worksheets { get; }
        public void SaveDocument(string path, DocumentFormat format)
        {
            if (format == DocumentFormat.Xlsx || format == DocumentFormat.OpenXml) DevExpress.Export.Xl.XlExport.Write(path, null, Rows.Select(r => r.Cast<object>().ToArray()));
            else File.WriteAllLines(path, Rows.Select(r => string.Join(";", r)));
        }
        public void LoadDocument(Stream stream, DocumentFormat format) { using (var r = new StreamReader(stream)) { string l; while ((l = r.ReadLine()) != null) Rows.Add(l.Split(';')); } }
        public void Dispose() { }
    }
}

namespace DevExpress.XtraSpreadsheet
{
    /// <summary>A grid of the loaded workbook's cells.</summary>
    public class SpreadsheetControl : DataGridView
    {
        public DevExpress.Spreadsheet.Workbook Document { get; } = new DevExpress.Spreadsheet.Workbook();
        public SpreadsheetOptions Options { get; } = new SpreadsheetOptions();
        /// <summary>
        /// Empty in this stub. DevExpress opens a print preview with its ribbon.
        /// </summary>
        public void ShowRibbonPrintPreview() { }
        public byte[] SaveDocument(DevExpress.Spreadsheet.DocumentFormat format) { using (var ms = new MemoryStream()) { SaveDocument(ms, format); return ms.ToArray(); } }
        /// <summary>Loads a workbook whose format is not told (rows of ';'-separated cells are read).</summary>
        public void LoadDocument(Stream stream) => LoadDocument(stream, DevExpress.Spreadsheet.DocumentFormat.Undefined);
        public void LoadDocument(string fileName) { using (var stream = File.OpenRead(fileName)) LoadDocument(stream, DevExpress.Spreadsheet.DocumentFormat.Undefined); }
        public void LoadDocument(Stream stream, DevExpress.Spreadsheet.DocumentFormat format)
        {
            Document.Rows.Clear();
            // The format argument is not used: every stream is read as lines of ';'-separated
            // text. An XLSX or XLS file therefore does not load as DevExpress would load it.
            Document.LoadDocument(stream, format);
            Columns.Clear();
            var n = Document.Rows.Select(r => r.Length).DefaultIfEmpty(0).Max();
            for (var i = 0; i < n; i++) Columns.Add("c" + i, ((char)('A' + i % 26)).ToString());
            foreach (var r in Document.Rows) Rows.Add(r);
        }
        public void SaveDocument(Stream stream, DevExpress.Spreadsheet.DocumentFormat format)
        {
            var b = Encoding.UTF8.GetBytes(string.Join(Environment.NewLine, Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow).Select(r => string.Join(";", r.Cells.Cast<DataGridViewCell>().Select(c => Convert.ToString(c.Value))))));
            stream.Write(b, 0, b.Length);
        }
    }
}

namespace DevExpress.XtraSpreadsheet
{
    public class SpreadsheetOptions
    {
        public SpreadsheetImportOptions Import { get; } = new SpreadsheetImportOptions();
    }
    public class SpreadsheetImportOptions
    {
        public EncodingOption Csv { get; } = new EncodingOption();
        public EncodingOption Txt { get; } = new EncodingOption();
    }
    public class EncodingOption
    {
        public Encoding Encoding { get; set; }
    }
}

namespace DevExpress.XtraSplashScreen
{
    /// <summary>Shows a wait form while work runs.</summary>
    public class SplashScreenManager
    {
        static Form shown;
        public static SplashScreenManager Default { get; } = new SplashScreenManager();
        /// <summary>
        /// useFadeIn and useFadeOut are ignored, and the form is shown on the calling thread.
        /// DevExpress runs the wait form on its own thread, so it keeps painting while the caller's
        /// work blocks.
        /// </summary>
        public static void ShowForm(Type formType, bool useFadeIn, bool useFadeOut)
        {
            CloseForm(false);
            shown = (typeof(Form).IsAssignableFrom(formType) ? Activator.CreateInstance(formType) : new Form()) as Form;
            shown.StartPosition = FormStartPosition.CenterScreen;
            shown.Show();
            shown.Refresh();
        }
        /// <summary>
        /// parentForm and throwExceptionIfAlreadyOpened are ignored here. A form already open is
        /// closed and replaced, never reported by an exception.
        /// </summary>
        public static void ShowForm(Form parentForm, Type formType, bool useFadeIn, bool useFadeOut, bool throwExceptionIfAlreadyOpened) => ShowForm(formType, useFadeIn, useFadeOut);
        /// <summary>
        /// throwExceptionIfAlreadyClosed is ignored, so closing when no form is open just does
        /// nothing.
        /// </summary>
        public static void CloseForm(bool throwExceptionIfAlreadyClosed) { shown?.Close(); shown = null; }
        public static void CloseForm() => CloseForm(false);
        public bool IsSplashFormVisible => shown != null;
        public void SetWaitFormCaption(string caption) { if (shown != null) { shown.Text = caption; shown.Refresh(); } }
        public void SetWaitFormDescription(string description) { if (shown != null) { foreach (var l in shown.Controls.OfType<Label>().Skip(1).Take(1)) l.Text = description; shown.Refresh(); } }
    }

}

namespace DevExpress.Images
{
    /// <summary>The built-in image cache; there are no built-in images here, so it gives none.</summary>
    public class ImageResourceCache
    {
        public static ImageResourceCache Default { get; } = new ImageResourceCache();
        public Image GetImage(string id) => null;
    }
}

namespace DevExpress.XtraScheduler
{
    public enum AppointmentType { Normal, Pattern, Occurrence, ChangedOccurrence, DeletedOccurrence }

    /// <summary>The day a printed week starts with.</summary>
    public enum FirstDayOfWeek { Monday }

    /// <summary>A span of time from Start to End.</summary>
    public class TimeInterval
    {
        public TimeInterval(DateTime start, DateTime end) { Start = start; End = end; }
        public DateTime Start { get; }
        public DateTime End { get; }
    }

    /// <summary>The values kept under names on an appointment.</summary>
    public class CustomFieldCollection
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public object this[string name] { get => values.TryGetValue(name, out var v) ? v : null; set => values[name] = value; }
    }

    /// <summary>A calendar appointment: its time span, texts and custom fields.</summary>
    public class Appointment
    {
        public Appointment() : this(AppointmentType.Normal) { }
        public Appointment(AppointmentType type) { Type = type; }
        public AppointmentType Type { get; }
        public DateTime Start { get; set; }
        public TimeSpan Duration { get; set; }
        public DateTime End { get => Start + Duration; set => Duration = value - Start; }
        public string Subject { get; set; }
        public string Description { get; set; }
        public CustomFieldCollection CustomFields { get; } = new CustomFieldCollection();
    }
}

namespace DevExpress.XtraScheduler.Localization
{
    /// <summary>The localizer whose strings the scheduler shows; the program sets its own.</summary>
    public class SchedulerLocalizer
    {
        public static SchedulerLocalizer Active { get; set; }
    }
}

namespace DevExpress.XtraGantt
{
    public class GanttMappings
    {
        public string KeyFieldName { get; set; }
        public string ParentFieldName { get; set; }
        public string TextFieldName { get; set; }
        public string StartDateFieldName { get; set; }
        public string FinishDateFieldName { get; set; }
        public string DurationFieldName { get; set; }
        public string ProgressFieldName { get; set; }
        public string PredecessorsFieldName { get; set; }
    }

    /// <summary>The gantt control: its task tree (a tree list by key and parent fields).</summary>
    public class GanttControl : DevExpress.XtraTreeList.TreeList
    {
        public GanttMappings TreeListMappings { get; } = new GanttMappings();
        public GanttMappings ChartMappings { get; } = new GanttMappings();
        /// <summary>
        /// Both layout methods are empty in this stub: nothing is written to or read from the XML
        /// file, unlike DevExpress.
        /// </summary>
        public void SaveLayoutToXml(string path, object options) { }
        public void RestoreLayoutFromXml(string path, object options) { }
    }
}

namespace DevExpress.XtraEditors.DXErrorProvider
{
    using System.Collections.Generic;
    public enum ErrorType { None, Default, Information, Warning, Critical, User1, User2, User3, User4, User5, User6, User7, User8, User9 }

    public class ErrorInfo
    {
        public string ErrorText { get; set; } = "";
        public ErrorType ErrorType { get; set; }
    }

    /// <summary>Error marks beside editors, shown by an ErrorProvider.</summary>
    public class DXErrorProvider : Component
    {
        readonly ErrorProvider provider = new ErrorProvider { BlinkStyle = ErrorBlinkStyle.NeverBlink };
        readonly Dictionary<Control, string> errors = new Dictionary<Control, string>();
        public DXErrorProvider() { }
        public DXErrorProvider(IContainer container) { container?.Add(this); }
        public ContainerControl ContainerControl { get => provider.ContainerControl; set => provider.ContainerControl = value; }
        public void SetError(Control control, string errorText) => SetError(control, errorText, ErrorType.Default);
        /// <summary>
        /// errorType is dropped here; every error shows the ErrorProvider's one icon. DevExpress
        /// shows a distinct icon per type, such as warning or information.
        /// </summary>
        public void SetError(Control control, string errorText, ErrorType errorType)
        {
            if (string.IsNullOrEmpty(errorText)) errors.Remove(control); else errors[control] = errorText;
            provider.SetError(control, errorText ?? "");
        }
        public string GetError(Control control) => errors.TryGetValue(control, out var e) ? e : "";
        public bool HasErrors => errors.Count > 0;
        /// <summary>
        /// The type is ignored and the error icon is always returned. DevExpress returns the icon
        /// matching each error type.
        /// </summary>
        public static Image GetErrorIconInternal(ErrorType type) => SystemIcons.Error.ToBitmap();
        protected override void Dispose(bool disposing) { if (disposing) provider.Dispose(); base.Dispose(disposing); }
    }

    public interface IDXDataErrorInfo
    {
        void GetPropertyError(string propertyName, ErrorInfo info);
        void GetError(ErrorInfo info);
    }
}

// Namespaces that parts import without using a type from them.
namespace DevExpress.XtraEditors.ViewInfo { internal static class Namespace { } }
namespace DevExpress.XtraEditors.Filtering { internal static class Namespace { } }
namespace DevExpress.XtraEditors.Frames { internal static class Namespace { } }
namespace DevExpress.XtraGrid.Registrator { internal static class Namespace { } }
namespace DevExpress.XtraGrid.Menu { internal static class Namespace { } }
namespace DevExpress.XtraGrid.Controls
{
    /// <summary>The find panel of a grid.</summary>
    public class FindControl : System.Windows.Forms.Panel
    {
        public System.Windows.Forms.Control FindButton { get; set; }
    }
}
namespace DevExpress.XtraGrid.Views.Grid.EditForm.Helpers.Layout { internal static class Namespace { } }
namespace DevExpress.XtraReports.UserDesigner
{
    /// <summary>A designer panel: the report it holds and the file name it shows.</summary>
    public class XRDesignPanel
    {
        public DevExpress.XtraReports.UI.XtraReport Report { get; internal set; }
        public string FileName { get; set; }
    }

    /// <summary>The report designer's controller: OpenReport puts a report into its active panel.</summary>
    public class XRDesignMdiController
    {
        public XRDesignPanel ActiveDesignPanel { get; private set; }
        public void OpenReport(DevExpress.XtraReports.UI.XtraReport report)
        {
            ActiveDesignPanel = new XRDesignPanel { Report = report, FileName = report?.DisplayName };
        }
    }
}
namespace DevExpress.XtraReports.Templates { internal static class Namespace { } }
namespace DevExpress.XtraPrinting.Native { internal static class Namespace { } }
namespace DevExpress.XtraPrinting.Export { internal static class Namespace { } }
namespace DevExpress.XtraPrintingLinks { internal static class Namespace { } }
namespace DevExpress.XtraBars.Ribbon.ViewInfo { internal static class Namespace { } }
namespace DevExpress.XtraDataLayout { internal static class Namespace { } }
namespace DevExpress.XtraDialogs { internal static class Namespace { } }
namespace DevExpress.XtraGanttView { internal static class Namespace { } }
namespace DevExpress.XtraGantt.Native.UI { internal static class Namespace { } }
namespace DevExpress.XtraGantt.Data { internal static class Namespace { } }
namespace DevExpress.XtraSpreadsheet.Model.History { internal static class Namespace { } }
namespace DevExpress.Utils.Paint { internal static class Namespace { } }
namespace DevExpress.Utils.Localization { internal static class Namespace { } }
namespace DevExpress.Utils.Layout { internal static class Namespace { } }
namespace DevExpress.Utils.Extensions { internal static class Namespace { } }
namespace DevExpress.Utils.About { internal static class Namespace { } }
namespace DevExpress.UserSkins { internal static class Namespace { } }
namespace DevExpress.Printing.Core.Native
{
    /// <summary>Numbers the printing engine's bricks; named by the scripting references (typeof) only.</summary>
    public class IdGenerator { }
}
namespace DevExpress.Charts.Utils { internal static class Namespace { } }
namespace DevExpress.Docs { internal static class Namespace { } }
namespace DevExpress.Compression
{
    public enum EncryptionType { None, PkZip, Aes128, Aes192, Aes256 }

    public class ZipFileItem
    {
        internal ZipFileItem(string name, byte[] content) { Name = name; Content = content; }
        public string Name { get; }
        internal byte[] Content { get; }
        public EncryptionType EncryptionType { get; set; }
        public string Password { get; set; }
    }

    /// <summary>A zip archive of files and streams. There is no zip encryption here: an archive with a password is refused rather than written unprotected.</summary>
    public class ZipArchive : IDisposable
    {
        readonly List<ZipFileItem> items = new List<ZipFileItem>();
        public string Password { get; set; }
        public ZipFileItem AddFile(string path, string folderInArchive)
        {
            var name = (folderInArchive ?? "").Trim('/', '\\');
            return Add((name.Length > 0 ? name + "/" : "") + Path.GetFileName(path), File.ReadAllBytes(path));
        }
        public ZipFileItem AddStream(string name, Stream stream)
        {
            using (var ms = new MemoryStream()) { stream.CopyTo(ms); return Add(name, ms.ToArray()); }
        }
        ZipFileItem Add(string name, byte[] content) { var i = new ZipFileItem(name, content); items.Add(i); return i; }
        public void Save(Stream stream)
        {
            if (!string.IsNullOrEmpty(Password) || items.Any(i => !string.IsNullOrEmpty(i.Password) || i.EncryptionType != EncryptionType.None))
                throw new NotSupportedException("Zip encryption is not available.");
            using (var zip = new System.IO.Compression.ZipArchive(stream, System.IO.Compression.ZipArchiveMode.Create, true))
                foreach (var i in items) using (var e = zip.CreateEntry(i.Name).Open()) e.Write(i.Content, 0, i.Content.Length);
        }
        public void Save(string path) { var bytes = ToBytes(); File.WriteAllBytes(path, bytes); }
        byte[] ToBytes() { using (var ms = new MemoryStream()) { Save(ms); return ms.ToArray(); } }
        public void Dispose() { }
    }
}

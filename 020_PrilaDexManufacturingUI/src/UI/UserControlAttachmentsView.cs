/*
 * Shows one attachment inside a user control by choosing one of five embedded viewers from the
 * uppercase file extension: an image slider, a PDF viewer, a rich-text editor, a spreadsheet, or,
 * for any other extension, a WinExplorer-style grid that lists the file with its icon. The
 * constructor stores the description, extension, link and bytes, then calls ShowFileDetail.
 * ShowFileDetail hides every viewer and shows the matching one, loading from the link path when it
 * is set and from the byte array otherwise. PrintAttachments later checks which viewer is visible
 * to decide how to print or preview the content.
 */
using DevExpress.XtraEditors;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using DevExpress.Skins;
using DevExpress.LookAndFeel;
using DevExpress.UserSkins;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraRichEdit;
using System.IO;
using PrilaDex.Manufacturing.UI;
using System.Drawing.Imaging;
using DevExpress.XtraSpreadsheet;
using DevExpress.Pdf;
using DevExpress.XtraPdfViewer;
using DevExpress.XtraReports.UI;
using DevExpress.XtraPrinting;

namespace PrilaDex.Manufacturing.UI.UI
{
    public class UserControlAttachmentsView :  DevExpress.XtraEditors.XtraUserControl
    {
        /// <summary>
        /// Only checked for being non-empty; with an empty description ShowFileDetail leaves every
        /// viewer hidden.
        /// </summary>
        private string description;
        /// <summary>
        /// Compared case-sensitively against uppercase extensions with a leading dot, such as
        /// ".PDF"; ".pdf" matches none of the lists and falls through to the file grid.
        /// </summary>
        private string ext;
        /// <summary>
        /// File path loaded in preference to the byte content whenever it is non-empty; the file
        /// grid fallback uses only this path.
        /// </summary>
        private string link;
        /// <summary>
        /// Raw file content, used when the link is empty; PrintAttachments prints the image from
        /// these bytes in every case.
        /// </summary>
        private byte[] picture;

        /// <summary>
        /// Created on first access through the FileList property and bound as the grid's data
        /// source.
        /// </summary>
        private FileList fileList;

        private DevExpress.XtraSpreadsheet.SpreadsheetControl spreadsheetControl;
        private DevExpress.XtraRichEdit.RichEditControl richEditControl;
        private DevExpress.XtraPdfViewer.PdfViewer pdfViewer;
        private DevExpress.XtraEditors.Controls.ImageSlider imageSlider;
        private DevExpress.XtraGrid.GridControl gridControl1;
        private DevExpress.XtraGrid.Views.WinExplorer.WinExplorerView winExplorerView1;

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Exposes the embedded viewers; the setters discard the value, so the getters return the
        /// controls built in InitializeComponent.
        /// </summary>
        public RichEditControl RichEditControl
        {
            get { return richEditControl; }
            set { }
        }
        public SpreadsheetControl SpreadsheetControl
        {
            get { return spreadsheetControl; }
            set { }
        }
        public PdfViewer PdfViewer
        {
            get { return pdfViewer; }
            set { }
        }
        public ImageSlider ImageSlider
        {
            get { return imageSlider; }
            set { }
        }
        public DevExpress.XtraGrid.GridControl GridControl
        {
            get { return gridControl1; }
            set { }
        }
        #region Initialize
        public UserControlAttachmentsView(string Description, string Ext, string Link, byte[] Picture)
        {
            // Must run first: it creates the viewer controls that ShowFileDetail hides, shows and
            // loads.
            InitializeComponent();
            description = Description;
            ext = Ext;
            link = Link;
            picture = Picture;
            ShowFileDetail();
        }
        #endregion
        #region Helpers Methods
        /// <summary>
        /// A null array makes the MemoryStream constructor throw ArgumentNullException, which lands
        /// in the calling branch's catch block.
        /// </summary>
        private Stream byteArrayToStream(byte[] bytesArr)
        {
            MemoryStream memStream = new MemoryStream(bytesArr);
            return memStream;
        }

        /// <summary>
        /// Lazily created so the grid's data source and RefreshFileList share one list instance.
        /// </summary>
        private FileList FileList
        {
            get
            {
                if (fileList == null)
                    fileList = new FileList();
                return fileList;
            }
        }
        /// <summary>
        /// Builds the single grid item: the bare file name as text, the full path as description,
        /// and the icon from IconHelper converted to a bitmap for the large-image column.
        /// </summary>
        public ExplorerFile ConvertToExplorerFile(string path)
        {
            ExplorerFile file = new ExplorerFile();
            file.Text = System.IO.Path.GetFileName(path);
            file.Description = path;
            Icon image = SystemIcons.WinLogo; ;
            image = IconHelper.GetIcon(path);
            file.Image = image.ToBitmap();
            return file;
        }

        /// <summary>
        /// Replaces the list contents with one entry for the path and redraws the view; an
        /// exception during conversion is swallowed and leaves the list empty, and the previous
        /// cursor is restored in finally either way.
        /// </summary>
        private void RefreshFileList(string path)
        {
            Cursor current = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                FileList.Clear();
                FileList.Add(ConvertToExplorerFile(path));
                winExplorerView1.RefreshData();
            }
            catch
            {
            }
            finally
            {
                Cursor.Current = current;
            }
        }
        /// <summary>
        /// Decodes bytes into an Image, returning null instead of throwing when the bytes are null
        /// or not a readable image.
        /// </summary>
        public static Image ImageFromStream(byte[] byteArrayIn)
        {
            try
            {
                using (MemoryStream ms = new MemoryStream(byteArrayIn))
                {
                    return Image.FromStream(ms);
                }
            }
            catch (Exception)
            {
                return null;
            }
        }
        /// <summary>
        /// Prints or previews whichever viewer ShowFileDetail made visible; since its extension
        /// lists do not overlap, at most one of the four branches runs.
        /// </summary>
        public void PrintAttachments()
        {
            try
            {
                if (imageSlider.Visible == true)
                {

                    DetailBand detail = new DetailBand();

                    // Header and footer are empty 30-unit bands that only reserve space on each
                    // page.
                    PageHeaderBand header = new PageHeaderBand();
                    header.HeightF = 30;

                    PageFooterBand footer = new PageFooterBand();
                    footer.HeightF = 30;

                    XRPictureBox image = new XRPictureBox();
                    image.Image = ImageFromStream(picture);
                    image.Sizing = ImageSizeMode.AutoSize;
                    XtraReport report = new XtraReport();
                    // The picture box starts at the printable area: page width minus left and
                    // right margins, page height minus top and bottom margins.
                    image.WidthF = report.PageWidth - report.Margins.Left - report.Margins.Right;
                    image.HeightF = report.PageHeight - report.Margins.Top - report.Margins.Bottom;

                    detail.Controls.Add(image);

                    report.Bands.AddRange(new Band[] { detail, header, footer });
                    ReportPrintTool printTool = new ReportPrintTool(report, false);
                    printTool.ShowRibbonPreviewDialog();

                }
                if (pdfViewer.Visible == true)
                {
                    // The PDF is copied into a separate viewer in a new 800 by 600 window, shown
                    // without blocking, which offers its own ribbon and navigation pane.
                    XtraForm f = new XtraForm();
                    PdfViewer pdfViewer1 = new PdfViewer();
                    f.Controls.Add(pdfViewer1);
                    pdfViewer1.Dock = DockStyle.Fill;
                    pdfViewer1.CreateRibbon();
                    // Set before loading so the new viewer does not depend on the MemoryStream,
                    // which the using block disposes right after LoadDocument.
                    pdfViewer1.DetachStreamAfterLoadComplete = true;
                    using (MemoryStream ms = new MemoryStream())
                    {
                        //Save PdfViewer document to MemoryStream.
                        pdfViewer.SaveDocument(ms);
                        //Load PdfViewer document from MemoryStream object.
                        pdfViewer1.LoadDocument(ms);
                    }
                    pdfViewer1.NavigationPaneVisibility = DevExpress.XtraPdfViewer.PdfNavigationPaneVisibility.Visible;
                    pdfViewer1.NavigationPanePageVisibility = DevExpress.XtraPdfViewer.PdfNavigationPanePageVisibility.Thumbnails;
                    pdfViewer1.NavigationPaneInitialVisibility = DevExpress.XtraPdfViewer.PdfNavigationPaneVisibility.Visible;
                    pdfViewer1.ReadOnly = true;
                    f.Size = new Size(800, 600);
                    f.Show();
                }
                // Text and spreadsheet content go through the controls' own print preview.
                if (richEditControl.Visible == true)
                {
                    richEditControl.ShowPrintPreview();
                }
                if (spreadsheetControl.Visible == true)
                {
                    spreadsheetControl.ShowRibbonPrintPreview();
                }
            }
            catch (Exception p)
            {
                // A failure while building a preview is shown in an error dialog with message and
                // stack trace instead of propagating to the caller.
                UIErrorMessage em = new UIErrorMessage("Błąd podczas ładowania okna.", p.Message + "\n\n" + p.StackTrace, "Błąd", MessageBoxIcon.Error);
                em.ShowDialog();
            }
        }
        /// <summary>
        /// Each viewer branch reports its own load failure in a dialog, so one failing viewer does
        /// not abort the method.
        /// </summary>
        private void ShowFileDetail()
        {
            try
            {
                // Everything starts hidden, so when description or ext is empty the control stays
                // blank.
                imageSlider.Visible = false;
                pdfViewer.Visible = false;
                richEditControl.Visible = false;
                spreadsheetControl.Visible = false;
                gridControl1.Visible = false;

                if (!string.IsNullOrEmpty(description) && !string.IsNullOrEmpty(ext))
                {
                    // Set to 1 as soon as an extension matches and before loading, so a failed
                    // load still suppresses the file grid fallback.
                    int executed = 0;
                    if (ext == ".JPG" || ext == ".PNG" || ext == ".BMP" || ext == ".TIFF" || ext == ".GIF" || ext == ".TIF")
                    {
                        try
                        {
                            executed = 1;
                            imageSlider.Visible = true;
                            imageSlider.Dock = DockStyle.Fill;
                            imageSlider.Images.Clear();

                            if (!string.IsNullOrEmpty(link))
                            {
                                imageSlider.Images.Add(new Bitmap(Image.FromFile(link)));
                            }
                            else
                            {
                                imageSlider.Images.Add(new Bitmap(byteArrayToStream(picture)));
                            }

                            imageSlider.SlideFirst();
                            imageSlider.LayoutMode = DevExpress.Utils.Drawing.ImageLayoutMode.ZoomInside;
                        }
                        catch (Exception p)
                        {
                            UIErrorMessage u = new UIErrorMessage("Błąd podczas ładowania obrazu.", p.Message + "\n\n" + p.StackTrace, "Błąd", MessageBoxIcon.Error);
                            u.ShowDialog();
                        }
                    }
                    if (ext == ".PDF")
                    {
                        try
                        {
                            executed = 1;
                            pdfViewer.Visible = true;
                            pdfViewer.Dock = DockStyle.Fill;
                            pdfViewer.NavigationPaneVisibility = PdfNavigationPaneVisibility.Visible;
                            pdfViewer.NavigationPanePageVisibility = PdfNavigationPanePageVisibility.Thumbnails;
                            pdfViewer.NavigationPaneInitialVisibility = PdfNavigationPaneVisibility.Visible;
                            // Lets the viewer release the source stream once loading completes.
                            pdfViewer.DetachStreamAfterLoadComplete = true;


                            if (!string.IsNullOrEmpty(link))
                            {
                                pdfViewer.LoadDocument(link);
                            }
                            else
                            {
                                pdfViewer.LoadDocument(byteArrayToStream(picture));
                            }
                            pdfViewer.CursorMode = PdfCursorMode.HandTool;
                            pdfViewer.ZoomMode = PdfZoomMode.FitToVisible;
                        }
                        catch (Exception p)
                        {
                            UIErrorMessage u = new UIErrorMessage("Błąd podczas ładowania PDF.", p.Message + "\n\n" + p.StackTrace, "Błąd", MessageBoxIcon.Error);
                            u.ShowDialog();
                        }
                    }
                    if (ext == ".TXT" || ext == ".INI" || ext == ".DOC" || ext == ".DOCX" || ext == ".RTF" || ext == ".XML")
                    {
                        try
                        {
                            executed = 1;
                            richEditControl.Visible = true;
                            richEditControl.Dock = DockStyle.Fill;
                            if (!string.IsNullOrEmpty(link))
                            {
                                richEditControl.LoadDocument(link);
                            }
                            else
                            {
                                // From bytes the format comes from the extension, with .TXT, .INI
                                // and .XML read as plain text; a link is loaded by path instead,
                                // leaving format detection to the control.
                                switch (ext)
                                {
                                    case ".TXT":
                                    case ".INI": richEditControl.LoadDocument(byteArrayToStream(picture), DocumentFormat.PlainText); break;
                                    case ".DOC":
                                    case ".DOCX": richEditControl.LoadDocument(byteArrayToStream(picture), DocumentFormat.OpenXml); break;
                                    case ".RTF": richEditControl.LoadDocument(byteArrayToStream(picture), DocumentFormat.Rtf); break;
                                    case ".XML": richEditControl.LoadDocument(byteArrayToStream(picture), DocumentFormat.PlainText); break;
                                    default: richEditControl.LoadDocument(byteArrayToStream(picture), DocumentFormat.Undefined); break;
                                }
                            }
                        }
                        catch (Exception p)
                        {
                            UIErrorMessage u = new UIErrorMessage("Błąd podczas ładowania dokumentu.", p.Message + "\n\n" + p.StackTrace, "Błąd", MessageBoxIcon.Error);
                            u.ShowDialog();
                        }
                    }
                    if (ext == ".XLS" || ext == ".XLSX")
                    {
                        try
                        {
                            executed = 1;
                            spreadsheetControl.Visible = true;
                            spreadsheetControl.Dock = DockStyle.Fill;
                            if (!string.IsNullOrEmpty(link))
                            {
                                spreadsheetControl.LoadDocument(link);
                            }
                            else
                            {
                                spreadsheetControl.LoadDocument(byteArrayToStream(picture));
                            }
                        }
                        catch (Exception p)
                        {
                            UIErrorMessage u = new UIErrorMessage("Błąd podczas ładowania arkusza.", p.Message + "\n\n" + p.StackTrace, "Błąd", MessageBoxIcon.Error);
                            u.ShowDialog();
                        }
                    }
                    // Any extension outside the four lists, for example ".ZIP", ends here: the
                    // grid lists the linked file by name and icon instead of rendering its
                    // content.
                    if (executed == 0)
                    {
                        try
                        {
                            gridControl1.Visible = true;
                            gridControl1.DataSource = FileList;
                            gridControl1.Dock = DockStyle.Fill;
                            RefreshFileList(link);

                            winExplorerView1.OptionsView.Style = DevExpress.XtraGrid.Views.WinExplorer.WinExplorerViewStyle.Medium;
                            // Maps the list item's Text and Image properties to the explorer
                            // view's caption and large icon.
                            winExplorerView1.ColumnSet.TextColumn = winExplorerView1.Columns["Text"];
                            winExplorerView1.ColumnSet.LargeImageColumn = winExplorerView1.Columns["Image"];
                        }
                        catch (Exception p)
                        {
                            UIErrorMessage u = new UIErrorMessage("Błąd podczas ładowania pliku ze wskazanej lokalizacji.", p.Message + "\n\n" + p.StackTrace, "Błąd", MessageBoxIcon.Error);
                            u.ShowDialog();
                        }
                    }
                }
            }
            catch (Exception p)
            {
                // Catches failures outside the per-viewer blocks, such as toggling visibility.
                UIErrorMessage u = new UIErrorMessage("Błąd podczas drukowania.", p.Message + "\n\n" + p.StackTrace, "Błąd", MessageBoxIcon.Error);
                u.ShowDialog();
            }

        }
        #endregion

        #region Component Designer generated code
        /// <summary>
        /// Disposes components held in the designer container, then the base control together with
        /// its child viewers.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates all five viewers hidden at placeholder positions; ShowFileDetail docks the
        /// chosen one to fill the control. The spreadsheet, rich-text and PDF viewers are
        /// read-only, and winExplorerView1 is the grid's main view.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            FormResourceManager resources = new FormResourceManager(typeof(UserControlAttachmentsView));
            this.spreadsheetControl = new DevExpress.XtraSpreadsheet.SpreadsheetControl();
            this.richEditControl = new DevExpress.XtraRichEdit.RichEditControl();
            this.pdfViewer = new DevExpress.XtraPdfViewer.PdfViewer();
            this.imageSlider = new DevExpress.XtraEditors.Controls.ImageSlider();
            this.gridControl1 = new DevExpress.XtraGrid.GridControl();
            this.winExplorerView1 = new DevExpress.XtraGrid.Views.WinExplorer.WinExplorerView();
            ((System.ComponentModel.ISupportInitialize)(this.imageSlider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.winExplorerView1)).BeginInit();
            this.SuspendLayout();
            // 
            // spreadsheetControl
            // 
            this.spreadsheetControl.Location = new System.Drawing.Point(15, 16);
            this.spreadsheetControl.Name = "spreadsheetControl";
            this.spreadsheetControl.Options.Import.Csv.Encoding = ((System.Text.Encoding)(resources.GetObject("spreadsheetControl.Options.Import.Csv.Encoding")));
            this.spreadsheetControl.Options.Import.Txt.Encoding = ((System.Text.Encoding)(resources.GetObject("spreadsheetControl.Options.Import.Txt.Encoding")));
            this.spreadsheetControl.ReadOnly = true;
            this.spreadsheetControl.Size = new System.Drawing.Size(368, 208);
            this.spreadsheetControl.TabIndex = 0;
            this.spreadsheetControl.Text = "spreadsheetControl1";
            this.spreadsheetControl.Visible = false;
            // 
            // richEditControl
            // 
            this.richEditControl.Location = new System.Drawing.Point(389, 16);
            this.richEditControl.Name = "richEditControl";
            this.richEditControl.ReadOnly = true;
            this.richEditControl.Size = new System.Drawing.Size(292, 208);
            this.richEditControl.TabIndex = 1;
            this.richEditControl.Visible = false;
            // 
            // pdfViewer
            // 
            this.pdfViewer.Location = new System.Drawing.Point(15, 230);
            this.pdfViewer.Name = "pdfViewer";
            this.pdfViewer.ReadOnly = true;
            this.pdfViewer.Size = new System.Drawing.Size(224, 179);
            this.pdfViewer.TabIndex = 2;
            this.pdfViewer.Visible = false;
            // 
            // imageSlider
            // 
            this.imageSlider.Cursor = System.Windows.Forms.Cursors.Default;
            this.imageSlider.Location = new System.Drawing.Point(15, 415);
            this.imageSlider.Name = "imageSlider";
            this.imageSlider.Size = new System.Drawing.Size(224, 124);
            this.imageSlider.TabIndex = 3;
            this.imageSlider.Text = "imageSlider1";
            this.imageSlider.Visible = false;
            // 
            // gridControl1
            // 
            this.gridControl1.Location = new System.Drawing.Point(245, 230);
            this.gridControl1.MainView = this.winExplorerView1;
            this.gridControl1.Name = "gridControl1";
            this.gridControl1.Size = new System.Drawing.Size(436, 309);
            this.gridControl1.TabIndex = 4;
            this.gridControl1.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.winExplorerView1});
            this.gridControl1.Visible = false;
            // 
            // winExplorerView1
            // 
            this.winExplorerView1.GridControl = this.gridControl1;
            this.winExplorerView1.Name = "winExplorerView1";
            // 
            // UserControlAttachmentsView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gridControl1);
            this.Controls.Add(this.imageSlider);
            this.Controls.Add(this.pdfViewer);
            this.Controls.Add(this.richEditControl);
            this.Controls.Add(this.spreadsheetControl);
            this.Name = "UserControlAttachmentsView";
            this.Size = new System.Drawing.Size(698, 542);
            ((System.ComponentModel.ISupportInitialize)(this.imageSlider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.winExplorerView1)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
}

/*
 * Shows the outcome of a finished backup. The navigation view model fills its properties from the
 * configuration step, and the view binds to the derived messages, visibilities and existence
 * flags. The same results are built into a plain-text log, which is shown as BackupLog and can be
 * saved as a one-page PDF. Two link commands open the local and server backup folders in the
 * shell.
 */
using System;
using System.Text;
using System.Windows;
using System.IO;
using System.Diagnostics;
using DevExpress.Docs;
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.POCO;
using DevExpress.Pdf;
using PrilaDex.App.Interfaces;
using PrilaDex.Administration.ApplicationLayer.Properties;

namespace PrilaDex.Administration.ApplicationLayer.ViewModels
{

	[POCOViewModel(ImplementIDataErrorInfo = true)]
	public class BackupSummaryViewModel : IAskBeforeClose
	{
		#region props

		public virtual string BackupName { get; set; }
		public virtual string BackupServerFolder { get; set; }

		public virtual string BackupSQLFolder { get; set; }

		public virtual string BackupLocalFolder { get; set; }

		public virtual bool IsBackupFileOnServer { get; set; }
		public virtual bool IsBackupFileLocally { get; set; }
		public virtual string ShortCompanyName { get; set; }
		public virtual StringBuilder OperationsLog { get; set; }
		internal StringBuilder SuccedeedOperations { get; set; }
		internal StringBuilder FailedOperations { get; set; }
		public string BackupLog { get { return GetBackupLogString(); } }

		protected ISaveFileDialogService PDFSaveDialog { get { return this.GetService<ISaveFileDialogService>(); } }


		#endregion
		public virtual string SuccessMessage
		{
			get
			{
				return SuccedeedOperations.ToString();
			}
		}
		/// <summary>
		/// Collapsed when no successful operation was recorded or the text is only whitespace; the
		/// failure message follows the same rule.
		/// </summary>
		public virtual Visibility SuccessMessageVisibiliy
		{
			get
			{
				if (!string.IsNullOrWhiteSpace(SuccessMessage))
				{
					return Visibility.Visible;
				}
				else
				{
					return Visibility.Collapsed;
				}
			}
		}

		public virtual string FailMessage
		{
			get
			{
				return FailedOperations.ToString();
			}
		}
		public virtual Visibility FailMessageVisibiliy
		{
			get
			{
				if (!string.IsNullOrWhiteSpace(FailMessage))
				{
					return Visibility.Visible;
				}
				else
				{
					return Visibility.Collapsed;
				}
			}
		}

		public bool FileRemovedFromServer { get; set; }

		/// <summary>
		/// The server copy counts as existing only if a server folder was recorded and the file was
		/// not removed from the server.
		/// </summary>
		public virtual bool ServerFileExists
		{
			get
			{
				return (!FileRemovedFromServer && !String.IsNullOrEmpty(BackupServerFolder));
			}
		}
		public virtual bool LocalFileExists
		{
			get
			{
				return (!String.IsNullOrEmpty(BackupLocalFolder));
			}
		}

		/// <summary>
		/// Returns without writing anything if the dialog is cancelled. The whole log is drawn as
		/// one string from a single point on one Letter page, as PDF/A-2b with font embedding left
		/// on.
		/// </summary>
		public void PDFGenerator()
		{
			PDFSaveDialog.Title = Properties.Resources.SaveAs;
			PDFSaveDialog.DefaultExt = Properties.Resources.SummarySaveDialogExtension;
			PDFSaveDialog.DefaultFileName = Properties.Resources.ResultSummary;
			PDFSaveDialog.Filter = Properties.Resources.SummaryOpenSaveDialogFilter;
			PDFSaveDialog.FilterIndex = 1;
			if (!PDFSaveDialog.ShowDialog())
			{
				return;
			}
			string fileName = Path.Combine(PDFSaveDialog.File.DirectoryName, PDFSaveDialog.File.Name);
			using (PdfDocumentProcessor pdfProcessor = new PdfDocumentProcessor())
			{
				PdfCreationOptions DocOptions = new PdfCreationOptions();
				DocOptions.Compatibility = DevExpress.Pdf.PdfCompatibility.PdfA2b;
				DocOptions.DisableEmbeddingAllFonts = false;

				pdfProcessor.CreateEmptyDocument(fileName, DocOptions);
				
				using (DevExpress.Pdf.PdfGraphics gr = pdfProcessor.CreateGraphics())
				{
					var brush = System.Drawing.Brushes.Black as System.Drawing.SolidBrush;
					using (System.Drawing.Font fnt = new System.Drawing.Font("Arial", 10))
					{
						gr.DrawString(GetBackupLogString(), fnt, brush, 16, 100);
					}
					pdfProcessor.RenderNewPage(DevExpress.Pdf.PdfPaperSize.Letter, gr);
				}
						
			}

		}

		/// <summary>
		/// The company line and the operations log always appear, but the backup name and folder
		/// lines appear only when at least one operation succeeded. BackupLocalFolder holds a file
		/// path: for "D:\Kopie\firma.bak" with BackupName "firma.bak", the log shows the folder
		/// "D:\Kopie" and no separate file-name line, which is added only when the names differ.
		/// </summary>
		string GetBackupLogString()
		{
			StringBuilder sb = new StringBuilder();
			sb.AppendLine("Firma: " + ShortCompanyName);

			if (this.SuccedeedOperations.Length > 0)
			{
				sb.AppendLine("Nazwa kopii: " + BackupName);
			}
			sb.AppendLine(this.OperationsLog.ToString());
			if (this.SuccedeedOperations.Length > 0)
			{

				if (ServerFileExists)
				{
					sb.AppendLine("Katalog kopii bezpieczeństwa: " + BackupServerFolder);
				}
				// This line depends only on the removal flag, so it can appear even when no server
				// folder line was written above.
				if (!FileRemovedFromServer)
				{
					sb.AppendLine("Katalog kopii bezpieczeństwa na serwerze SQL: " + BackupSQLFolder);
				}
				if (LocalFileExists)
				{
					FileInfo fileInf = new FileInfo(BackupLocalFolder);
					sb.AppendLine("Katalog lokalny kopii bezpieczeństwa: " + fileInf.DirectoryName);
					if (BackupName != fileInf.Name)
					{
						sb.AppendLine("Nazwa pliku kopii bezpieczeństwa w katalogu lokalnym: " + fileInf.Name);
					}
				}
			}


			return sb.ToString();
		}
		public void HyperLinkLocalFolder()
		{
			// Opens the folder that contains the local backup file, whereas the server link opens
			// BackupServerFolder itself.
			ProcessStartInfo info = new ProcessStartInfo(new FileInfo(BackupLocalFolder).DirectoryName);
			Process.Start(info);
		}

		public void HyperLinkServerFolder()
		{
			ProcessStartInfo info = new ProcessStartInfo(BackupServerFolder);
			Process.Start(info);
		}
		public Boolean CanClose()
		{
			return true;
		}
	}
}

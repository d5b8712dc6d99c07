/*
 * Writes a list of ProductionReceipt items to an xlsx file chosen in a save dialog, then opens
 * that file with the shell's default program. The sheet gets fixed column widths, a bold green
 * header row, one row per receipt with font colour set by status, and an autofilter over the
 * written range. An IOException, such as from a file still open elsewhere, shows a message asking
 * to close it or pick another name; any other exception shows its message. Cancelling the dialog
 * writes nothing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using DevExpress.Export.Xl;
using System.Windows.Forms;
using PrilaDex.Manufacturing.Core.Business;
using PrilaDex.Manufacturing.Core.Enums;
using DevExpress.XtraEditors;

namespace PrilaDex.Manufacturing.Core.Services
{
    public static class ExcelServices
    {
        public static void ExportToExcel_ReceiptList(List<ProductionReceipt> listOfRecipes)
        {
            try
            {
                // The proposed name carries the current date in the short-date format of the
                // current culture; the user may change it in the dialog.
                string fileName = "ExportListyKartTechnologicznych_" + DateTime.Now.ToShortDateString() + ".xlsx";
                SaveFileDialog Dialog = new SaveFileDialog
                {
                    Filter = "Excel Workbook (*.xlsx)|*.xlsx",
                    FileName = fileName,
                    Title = "Save Excel File"
                };

                if (Dialog.ShowDialog() == DialogResult.OK)
                {
                    IXlExporter exporter = XlExport.CreateExporter(XlDocumentFormat.Xlsx);

                    // FileMode.Create replaces an existing file; a file locked by another program
                    // throws IOException, caught below.
                    using (FileStream stream = new FileStream(Dialog.FileName, FileMode.Create, FileAccess.ReadWrite))
                    {
                        using (IXlDocument document = exporter.CreateDocument(stream))
                        {
                            using (IXlSheet sheet = document.CreateSheet())
                            {
                                sheet.Name = "KartyTechnologiczne_" + DateTime.Now.ToShortDateString();



                                // Keys are header captions and values are widths in pixels.
                                // Columns and header cells follow this entry sequence, and each
                                // data row writes its cells in the same sequence, so adding a
                                // column needs a new entry and a new cell at the matching
                                // position.
                                Dictionary<string, int> columnName = new Dictionary<string, int>()
                                {
                                    {"Lp.",40 },
                                    {"Kod",340 },
                                    {"Nazwa",340 },
                                    {"Kod Produktu",310 },
                                    {"Nazwa Produktu",310 },
                                    {"JM",40 },
                                    {"Błędna",70 },
                                    {"Grupa",140 },
                                    {"Status",100 },
                                    {"Czasochłonność",110 },
                                    {"JM czas",70 }
                                };

                                // SchemeStyle None keeps the named font from being replaced by the
                                // workbook theme font.
                                XlCellFormatting rootFormatting = new XlCellFormatting();
                                rootFormatting.Font = new XlFont();
                                rootFormatting.Font.Name = "Calibri";
                                rootFormatting.Font.SchemeStyle = XlFontSchemeStyles.None;

                                // Header cells build on the root formatting, adding bold dark text
                                // on a solid green fill.
                                XlCellFormatting headerFormatting = new XlCellFormatting();
                                headerFormatting.CopyFrom(rootFormatting);
                                headerFormatting.Font.Bold = true;
                                headerFormatting.Font.Color = XlColor.FromArgb(43, 43, 43);
                                headerFormatting.Fill = XlFill.SolidFill(XlColor.FromArgb(26, 232, 19));

                                // One column is created per entry, before any row is written, only
                                // to set its width.
                                foreach (var item in columnName)
                                {
                                    using (IXlColumn column = sheet.CreateColumn())
                                    {
                                        column.WidthInPixels = item.Value;
                                    }
                                }

                                using (IXlRow row = sheet.CreateRow())
                                {
                                    foreach (var item in columnName)
                                    {
                                        using (IXlCell cell = row.CreateCell())
                                        {
                                            cell.Value = item.Key;
                                            cell.ApplyFormatting(headerFormatting);
                                        }
                                    }
                                }


                                // Numbering starts at 1, giving "1.", "2." and so on in the first
                                // column.
                                int cnt = 1;

                                foreach (var item in listOfRecipes)
                                {

                                    // Each row gets fresh formatting: canceled receipts grey
                                    // italic, working ones red, all others plain Calibri.
                                    XlCellFormatting cellFormatting = new XlCellFormatting();
                                    cellFormatting.CopyFrom(rootFormatting);

                                    if (item.Status == ReceiptStatus.Canceled)
                                    {
                                        cellFormatting.Font.Color = XlColor.FromArgb(145, 145, 145);
                                        cellFormatting.Font.Italic = true;                                        
                                    }
                                    else if (item.Status == ReceiptStatus.Working)
                                    {
                                        cellFormatting.Font.Color = XlColor.FromArgb(255, 33, 33);
                                    }

                                    using (IXlRow row = sheet.CreateRow())
                                    {
                                        // The row formatting is applied to the row; the code cell
                                        // below adds bold on top of it.
                                        row.ApplyFormatting(cellFormatting);
                                        using (IXlCell valueCell = row.CreateCell())
                                        {
                                            valueCell.Value = cnt++ + ".";
                                        }
                                        using (IXlCell valueCell = row.CreateCell())
                                        {
                                            XlCellFormatting codecellFormatting = new XlCellFormatting();
                                            codecellFormatting.CopyFrom(cellFormatting);
                                            codecellFormatting.Font.Bold = true;

                                            valueCell.Value = item.ReceiptCode;
                                            valueCell.ApplyFormatting(codecellFormatting);
                                        }
                                        using (IXlCell valueCell = row.CreateCell())
                                        {
                                            valueCell.Value = item.ReceiptName;
                                        }
                                        using (IXlCell valueCell = row.CreateCell())
                                        {
                                            valueCell.Value = item.ItemCode;
                                        }
                                        using (IXlCell valueCell = row.CreateCell())
                                        {
                                            valueCell.Value = item.ItemName;
                                        }
                                        using (IXlCell valueCell = row.CreateCell())
                                        {

                                            valueCell.Value = item.UoM;
                                        }
                                        using (IXlCell valueCell = row.CreateCell())
                                        {
                                            // The flag is written as the cell value under the
                                            // "Błędna" header.
                                            valueCell.Value = item.IsDirty;
                                        }
                                        using (IXlCell valueCell = row.CreateCell())
                                        {
                                            // Enum values are shown by their description text via
                                            // EnumHelper, not by their member names.
                                            valueCell.Value = EnumHelper.GetDescription(item.ReceiptGroup);
                                        }
                                        using (IXlCell valueCell = row.CreateCell())
                                        {
                                            valueCell.Value = EnumHelper.GetDescription(item.Status);
                                        }
                                        using (IXlCell valueCell = row.CreateCell())
                                        {
                                            // Cast to double so the cell holds a number that Excel
                                            // can sum and filter.
                                            valueCell.Value = (double)item.Workhours;
                                        }
                                        using (IXlCell valueCell = row.CreateCell())
                                        {
                                            valueCell.Value = item.WorkUnit;
                                        }

                                    }
                                }

                                // DataRange spans the header and all data rows written so far, so
                                // the filter sits on the header row.
                                sheet.AutoFilterRange = sheet.DataRange;
                            }

                        }
                    }

                    // Runs after all using blocks have closed, so the workbook is fully written
                    // and the stream released before it is opened.
                    System.Diagnostics.Process.Start(Dialog.FileName);
                }

            }
            catch (IOException)
            {
                // Catches IOException before the general handler, since that is the usual failure
                // when the target file is open.
                DevExpress.XtraEditors.XtraMessageBox.Show("Nie można uzyskać dostępu do pliku.\r\nPrawdopodobnie jest on obecnie otwarty.\r\n\r\nZamknij otwarty plik excel lub nadaj inną nazwę przy zapisie.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            catch (Exception ex)
            {
                // Any other failure, including one from opening the finished file, is reported
                // with its message and not rethrown.
                DevExpress.XtraEditors.XtraMessageBox.Show("Podczas eksportu wystąpił nieoczekiwany wyjątek:\r\n\r\n" + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }
    }
}

/*
 * Migrates checked JPK reports by saving them through FDocuments.SaveDocument inside a three-step
 * wizard: pick a location, pick reports, confirm. Accepting the source step loads the list step
 * from the chosen folder. The list step rejects Next until at least one report is checked. Perform
 * sorts the checked reports by system code into two record sets, processes each set and saves its
 * prepared reports one at a time. A per-report log line and OK/error counters are written to the
 * shared report control.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using PrilaDex.Documents.Services;
using PrilaDex.DocumentsSystem.BO;
using PrilaDex.JPK.ApplicationLayer.Domain;
using PrilaDex.JpkReports.Documents.UI.Controls;
using PrilaDex.UI;
using Symfonia.Common.Defs;
namespace PrilaDex.JpkReports.Documents.Services
{
    public class ConversionJpkReportWizard : CWizard
    {
        #region fields

        private JpkWizConversionSource _crtWizConversionSource;
        private JpkWizConversionList _crtWizConversionList;
        private JpkWizConversionReport _crtWizConversionReport;
        private List<int> _conversionCreatorSteps;
        private bool isConversionCreated;
        #endregion
        #region constructor and base class implementation
        public ConversionJpkReportWizard()
        {
            isConversionCreated = true;

            _crtWizConversionSource = new JpkWizConversionSource();
            _crtWizConversionList = new JpkWizConversionList();
            _crtWizConversionReport = new JpkWizConversionReport();

            _conversionCreatorSteps = new List<int>();
            // Steps are keyed 0 to 2 in display order, and the first two get a callback that
            // returns whether the step's input is accepted.
            Steps.Add(
                0, new CustomWizardStep<JpkWizConversionSource>("Lokalizacja raportów JPK",
                    _crtWizConversionSource, _NotifityConversionSource));

            Steps.Add(
                1, new CustomWizardStep<JpkWizConversionList>("Lista raportów JPK",
                    _crtWizConversionList, _NotofityConversionList));

            Steps.Add(
                2, new TextWizardStep("Zakończenie",
                    "Kliknij Zakończ aby przeprowadzić konwersję wybranych raportów JPK do Repozytorium Dokumentów."));

            // The report control is the perform step, and Perform fills its counters and
            // ReportDetail text.
            PerformStep = _crtWizConversionReport;

            Title = "Migracja raportów JPK";
            Description = "Migracja raportów JPK";
        }
        #endregion

        private bool _NotifityConversionSource()
        {
            var retVal = _crtWizConversionSource.AfterWizardNextClicked();
            // The list is reloaded from PatchFolder only when the source step accepts Next, so a
            // rejected Next leaves the earlier list data in place.
            if (retVal)
                _crtWizConversionList.SetConversionData(_crtWizConversionSource.PatchFolder);

            ChangeStepsActivity(_conversionCreatorSteps, isConversionCreated);

            return retVal;
        }

        private bool _NotofityConversionList()
        {
            // With zero checked reports a warning is shown and false is returned.
            if (_crtWizConversionList.JpkCheckedCount() > 0)
                return true;
            else
            {
                Messenger.ShowWarning("Nie wybrano żadnego raportu JPK do konwersji.");
                return false;
            }
        }

        #region as in base class
        public override void Perform()
        {
            var result = new CResult("ConversionTaxDeclarationWizard.Perform");

            try
            {
                // Left join against the known system codes: a report whose SystemCode is in
                // AllCodes gets it as CrucialCode, any other report gets an empty string. For
                // example, a report with code "JPK_V7M" keeps "JPK_V7M".
                var prepared2Save = from j in _crtWizConversionList.JpksChecked
                                    join sysCode in JpkClassSystemCodes.AllCodes on j.SystemCode equals sysCode into tmp
                                    from sc in tmp.DefaultIfEmpty()
                                    select new { JPK = j, CrucialCode = sc ?? string.Empty };

                var jpk2Save = new SetOfJpkRecords2Save();
                // The general set receives only reports with no recognised code. Because
                // prepared2Save is a deferred query, it is evaluated again for each Where.
                jpk2Save.Init(prepared2Save
                    .Where(j => string.IsNullOrEmpty(j.CrucialCode))
                    .Select(j => j.JPK));
                jpk2Save.ProcessReports2Save();

                var vat7Save = new SetOfJpkVat7Records2Save();
                // The VAT7 set receives only JPK_V7K and JPK_V7M reports. A report with any other
                // recognised code lands in neither set and is not saved.
                vat7Save.Init(prepared2Save
                    .Where(j => j.CrucialCode == "JPK_V7K" || j.CrucialCode == "JPK_V7M")
                    .Select(j => j.JPK));
                vat7Save.ProcessReports2Save();
                // Both sets go in together so that the total count and the log cover the whole
                // run.
                _AddJpks(new SetOfJpkRecords2Save[] { jpk2Save, vat7Save });
            }
            catch (Exception ex)
            {
                // An exception thrown while building or processing the sets is gathered here and
                // shown after the try block.
                result.Add(ex);
            }

            if (result.Error)
            {
                Messenger.ShowError(result);
            }
        }

        private void _AddJpks(IEnumerable<SetOfJpkRecords2Save> jpks)
        {
            StringBuilder strReport = new StringBuilder();
            strReport.AppendLine("Rozpoczęcie procesu konwersji.");

            // The expected total is the sum of both sets' Count, taken before any save. For
            // example, sets of 3 and 2 give ImportedNo = 5.
            var sum = 0;
            foreach (var processed in jpks)
                sum += processed.Count;

            _crtWizConversionReport.ImportedNo = sum;

            foreach (var processed in jpks)
                _AddJpksFromSet(processed, strReport);

            strReport.AppendLine("Zakończenie procesu konwersji.");
            strReport.AppendLine("Liczba raportów JPK importowanych: " + _crtWizConversionReport.ImportedNo.ToString());
            strReport.AppendLine("Liczba raportów JPK zaimportowanych poprawnie: " + _crtWizConversionReport.ImportedOKNo.ToString());
            strReport.AppendLine("Liczba raportów JPK niezaimportowanych - błąd: " + _crtWizConversionReport.ImportedErrorNo.ToString());
            _crtWizConversionReport.ReportDetail = strReport.ToString();
        }

        private IResult _AddJpksFromSet(SetOfJpkRecords2Save setOfJpk2Save, StringBuilder strReport)
        {
            var result = new CResult("ConversionJpkReportWizard._AddJpks");
            try
            {
                // Each report has its own try block, so one failure is logged and counted and the
                // loop moves on to the next report.
                foreach (var prepared in setOfJpk2Save.ProcessedReports)
                {
                    var tryResult = new CResult("ConversionJpkReportWizard._AddJpks->Loop");
                    try
                    {
                        // A report that processing marked as not savable throws its own
                        // ErrorMessage, so it is counted as an error with that text.
                        if (!prepared.CanBeSaved)
                        {
                            throw new Exception(prepared.ErrorMessage);
                        }

                        var jpk = prepared.JpkReport;

                        // Check records the save result in tryResult. An error is turned into an
                        // exception naming the file, which lands in the per-report catch.
                        if (
                            tryResult.Check(FDocuments.SaveDocument(jpk))
                                .Error)
                        {
                            throw new Exception(string.Format("Błąd zapisania raportu '{0}' do bazy danych.", prepared.JpkReport.FileName));
                        }

                        strReport.AppendLine(prepared.JpkReport.FileName + " : Dokument zaimportowany poprawnie.");
                        // The OK and error counters only grow here and start from the values the
                        // report control already holds.
                        _crtWizConversionReport.ImportedOKNo += 1;
                    }
                    catch (Exception ex)
                    {
                        _crtWizConversionReport.ImportedErrorNo += 1;
                        strReport.AppendLine(prepared.JpkReport.FileName + " : Błąd - " + ex.Message);
                    }
                }
            }
            catch (Exception ex)
            {
                // This catches only failures outside a single report, such as enumerating
                // ProcessedReports.
                result.Add(ex);
            }

            return result;
        }
        #endregion
    }
}

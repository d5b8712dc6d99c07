/*
 * Summarises a document send step in a wizard and, when package info is turned on, checks the
 * user's payment packages against the number of documents to send. TurnPoohPackageInfo fetches the
 * packages, fills the count, usage and expiry labels, picks an info, warning or error icon and may
 * clear the allowNext flag. ClearPoohPackageInfo resets the flag and hides the group. The wizard
 * reads AllowNext to decide whether to continue, and AllowNext reports the error icon's tooltip as
 * the reason.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using PrilaDex.DocumentsSystem.Services.Facades;
using PrilaDex.Puchatek.AppClient;
using PrilaDex.UI.Resources;

namespace PrilaDex.DocumentsSystem.UI.Controls
{
  public partial class WizardDocumentsSendSummary : UserControl
  {
    private bool allowNext;

    public WizardDocumentsSendSummary(String text)
    {
      InitializeComponent();
      lblText.Text = text;
      allowNext = true;
      ClearPoohPackageInfo();
    }


    /// <summary>
    /// Włączenia wsparcia wysyłki z wykorzystaniem serwisu Pooh
    /// </summary>
    /// <param name="totalDocumentCount">Liczba dokumentów</param>
    public void TurnPoohPackageInfo(int totalDocumentCount)
    {
      ICollection<PaymentPackage> packageList = null;
      // The labels are filled and the group shown only when the fetch reports success.
      if (Messenger.ShowResult(null, null, FortePoohService.GetPaymentPackages(out packageList), null, "Podczas pobierania informacji o pakietach do wysyłki wystąpił błąd").Success)
      {
        if (packageList == null || packageList.Count == 0)
        {
          allowNext = false;
          pbSendWarning.Image = CoreImageResource.Error_64;
          ttWarning.SetToolTip(pbSendWarning, "Brak ważnych pakietów wysyłki dokumentów");
          pbTermWarning.Visible = false;
          txtWarning.Visible    = false;
          txtSendCount.Text     = totalDocumentCount.ToString();
          txtPackageTerm.Text   = "n/d";
          txtPackageUse.Text    = "n/d";
        }
        else
        {
          // validTo starts at the largest date so the first qualifying package replaces it.
          // validToMax starts at the smallest date so any dated package raises it.
          DateTime validTo = DateTime.MaxValue;
          DateTime validToMax = DateTime.MinValue;
          bool haveLimits = true;   //Jeżeli są pakiety bez limitów to nie kontrolujemy ilości dokumentów (Zakładamy, że jest duży limit wysyłki)
          int minDocCountInPackage = 0;
          bool showCountWarning = false;
          int packageUseTotalDoc = 0;
          int packageLimitTotalDoc = 0;
          foreach (PaymentPackage package in packageList)
          {
            if (package.DocumentsLimit.HasValue)
            {
              // Only limited packages feed the used and limit totals. A single unlimited package
              // turns off all count checks.
              packageLimitTotalDoc += package.DocumentsLimit.Value;
              packageUseTotalDoc += package.DocumentsUsed;
            }
            else
            {
              haveLimits = false;
            }

            if (!package.IsBonusPackage)
            {
              // Keeps the earliest expiry among non-bonus packages that have both an expiry and a
              // limit, together with that package's limit, for the expiry warning.
              if (package.ValidTo.HasValue && package.ValidTo.Value < validTo && package.DocumentsLimit.HasValue)
              {
                validTo = package.ValidTo.Value;
                minDocCountInPackage = package.DocumentsLimit.Value;
              }
            }

            if (!package.ValidTo.HasValue)
            {
              // An undated package pins validToMax at MaxValue, and no later date can exceed that,
              // so the term then shows as unlimited.
              validToMax = DateTime.MaxValue;
            }
            else if (package.ValidTo.HasValue && package.ValidTo.Value > validToMax)
            {
              validToMax = package.ValidTo.Value;
            }
          }

          // Example: limits of 10 and 20 give 30, with 25 used. Sending 8 makes 33, which is above
          // 30, so the warning icon shows. Because 25 is below 30, the step is still allowed.
          showCountWarning = haveLimits && (totalDocumentCount + packageUseTotalDoc) > packageLimitTotalDoc;

          txtSendCount.Text = totalDocumentCount.ToString();
          if ((validToMax == DateTime.MinValue) || (validToMax == DateTime.MaxValue))
          {
            txtPackageTerm.Text = "nieograniczone";
          }
          else
          {
            txtPackageTerm.Text = validToMax.ToString("dd-MM-yyyy");
          }
          if (haveLimits)
          {
            txtPackageUse.Text = String.Format("{0}/{1}", packageUseTotalDoc.ToString(), packageLimitTotalDoc.ToString());
          }
          else
          {
            txtPackageUse.Text = "brak limitu";
          }

          // Usage at or above the total limit blocks the step outright, and this check wins over
          // the count warning.
          if (haveLimits && (packageUseTotalDoc >= packageLimitTotalDoc))
          {
            pbSendWarning.Image = CoreImageResource.Error_64;
            ttWarning.SetToolTip(pbSendWarning, "Wszystkie pakiety wysyłki dokumentów zostały wykorzystane");
            allowNext = false;
          }
          else if (showCountWarning)
          {
            pbSendWarning.Image = CoreImageResource.Warning_64;
            ttWarning.SetToolTip(pbSendWarning, "Liczba dokumentów do wysyłki przekracza limit.\r\nNie wszystkie dokumenty zostaną wysłane");
          }
          else
          {
            pbSendWarning.Image = CoreImageResource.Info_64;
          }
          // If no package qualified for validTo, it stays at MaxValue, so term is far above 15 and
          // the expiry warning stays hidden. Example: a package expiring three days from today
          // gives a term of 3 and a warning naming that package's limit.
          int term = validTo.Subtract(DateTime.Today).Days;
          if (term <= 15)
          {
            pbTermWarning.Visible = true;
            pbTermWarning.Image = CoreImageResource.Warning_64;
            txtWarning.Visible = true;
            txtWarning.Text = String.Format("Za {0} {1} upłynie termin ważności pakietu wysyłki {2} dokument{3}",
              term.ToString(),
              term == 1 ? "dzień" : "dni",
              minDocCountInPackage.ToString(),
              minDocCountInPackage == 1 ? "u" : "ów"
              );
          }
          else
          {
            pbTermWarning.Visible = false;
            txtWarning.Visible = false;
          }
          
        }
        grpPooh.Visible = true;
      }
    }

    /// <summary>
    /// Wyłączenia wsparcia wysyłki z wykorzystaniem serwisu Pooh
    /// </summary>
    public void ClearPoohPackageInfo()
    {
      allowNext = true;
      grpPooh.Visible = false;
    }

    public bool AllowNext(out bool finish)
    {
      // Both paths that clear allowNext also set the error icon's tooltip, so the message shown
      // here is always the reason for blocking.
      finish = false;

      if (!allowNext)
      {
        finish = true;
        Messenger.ShowError(ttWarning.GetToolTip(pbSendWarning));
      }

      return allowNext;
    }
  }
}

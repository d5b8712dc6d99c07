/*
 * Wizard step where the user picks the e-stamp or e-signature to sign with and which attachment
 * kind to sign. The constructor reads the stamp parameter and the default selection, fills the
 * combo, and hides whichever group was not requested. Radio buttons carry their SigningSelection
 * in Tag, which the change handler copies into _sel. The host calls AfterWizardNextClicked before
 * moving on; it flags problems through the ErrorProvider and returns false to keep the wizard on
 * this step.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using PrilaDex.UI.Controls;
using PrilaDex.UI;

using Symfonia.Common.Defs;
using Symfonia.Common.Clasifications;
using Symfonia.Common.Clasifications.ClasifiedObject;
using Symfonia.Common.Clasifications.ClassificationObject;
using Symfonia.Common.UI.Controls;
using Symfonia.Common.UI.Controls.Reports;
using Symfonia.Common.Users;
using Symfonia.Common.Licencing;

using PrilaDex.DocumentsSystem.Services;


namespace PrilaDex.DocumentsSystem.UI.Controls
{
	public partial class WizSelectSign : UserControl
	{
		/// <summary>
		/// Unwraps the Sign from whichever element kind the combo holds; with nothing selected or
		/// another element type it yields null.
		/// </summary>
		public ISign SelectedSign
		{
			get
			{
				if (cbx_Stamp.SelectedElement != null)
				{
					if (cbx_Stamp.SelectedElement is OwnStampElement)
                        return (cbx_Stamp.SelectedElement as OwnStampElement).Sign;
					else if (cbx_Stamp.SelectedElement is OwnSignatureElement)
                        return (cbx_Stamp.SelectedElement as OwnSignatureElement).Sign;
				}

				return null;
			}
		}

		/// <summary>
		/// Keep the constructor arguments so AfterWizardNextClicked validates only the groups that
		/// were requested.
		/// </summary>
		private bool chooseSelection;
		private bool chooseSign;

		/// <summary>
		/// Message for an empty combo, set per mode in the constructor; later checks overwrite it
		/// with inactive or out-of-date messages.
		/// </summary>
		private string strMsgErr = "";

	    /// <summary>
	    /// ANY means no attachment kind chosen yet, which the validation treats as missing.
	    /// </summary>
	    private PrilaDex.SigningSelection _sel = SigningSelection.EDF_SigningSelectionANY;

		public WizSelectSign(bool chooseSelection, bool chooseSign)
		{
			InitializeComponent();

			bool useStamp = false;

            PrilaDex.SigningSelection defaultSelection = SigningSelection.EDF_SigningSelectionANY;

			this.chooseSelection = chooseSelection;
			this.chooseSign = chooseSign;

			// A failed parameter read falls back to signatures rather than stamps; a failed
			// default-selection read leaves no radio button preselected.
			if (PrilaDex.Tools.ParametersService.GetBoolParameterValue(ParametersFuncionality.EDF_UseStampsForSigning, out useStamp).Error)
				useStamp = false;

            if (DocumentsSystemParametersService.GetDefaultSigningSelection(out defaultSelection).Error)
                defaultSelection = PrilaDex.SigningSelection.EDF_SigningSelectionANY;

			if (chooseSign)
			{
				if (useStamp)
				{
					List<IListedDetailedElementFeatureGroupValue> optionalFilter = new List<IListedDetailedElementFeatureGroupValue>();

					optionalFilter.Add(new BaseListedDetailedElementFeatureFilterGroup(true,
						new OwnActiveStampFilter(true)));

					cbx_Stamp.InitializeByType(new OwnStampElementType(),
						optionalFilter,
						false,
						false);

					grpMain.Text = "Wybierz e-Pieczęć";
					strMsgErr = "e-Pieczęć nie została wybrana";

					// Collects the default-stamp lookup result; the default is preselected only
					// when the lookup succeeded and returned an element.
					CResult result = new CResult("WizAgreementData.WizAgreementData");

					OwnStampElement defaultStampElement;
					result.Check(FSigns.GetDefaultStampElement(out defaultStampElement));

					if (defaultStampElement != null)
						if (!result.Error)
							cbx_Stamp.SelectedElement = defaultStampElement;
				}
				else
				{
					List<IListedDetailedElementFeatureGroupValue> rejectionFilter = new List<IListedDetailedElementFeatureGroupValue>();

					// Signature mode needs the current user's person both to filter signatures by
					// owner and to build the element type, so a missing person aborts
					// construction.
					if (PrilaDex.Tools.CommonDataService.CurrentPerson == null)
						throw new Exception("Bieżący użytkownik nie posiada osoby!");

					// Eliminacja podpisów NIE posiadanych przez użytkoniwka
					rejectionFilter.Add(new BaseListedDetailedElementFeatureFilterGroup(true,
						new OwnSignaturePersonFilter(PrilaDex.Tools.CommonDataService.CurrentPerson.Id.GuidId)));

					rejectionFilter.Add(new BaseListedDetailedElementFeatureFilterGroup(true,
						new OwnActiveSignatureFilter(true)));

					// eliminacja listy podpisów z eliminowanymi podpisami domyślnymi
					List<IListedDetailedElementFeatureGroupValue> optionalFilter = new List<IListedDetailedElementFeatureGroupValue>();
					optionalFilter.Add(new BaseListedDetailedElementFeatureFilterGroup(true,
						new OwnDefaultSignaturePersonFilter(true)));
					optionalFilter.Add(new BaseListedDetailedElementFeatureFilterGroup(true,
						new OwnActiveSignatureFilter(true)));

					cbx_Stamp.InitializeByType(new OwnSignatureElementType(PrilaDex.Tools.CommonDataService.CurrentPerson.Id.GuidId),
						rejectionFilter,
						false,
						false,
						optionalFilter);

					grpMain.Text = "Wybierz e-Podpis";
					strMsgErr = "e-Podpis nie został wybrany";
				}
			}
			else
			{
				grpMain.Visible = false;
			}

			//Próba wyznaczenia parametry wymaszającego wybór tylko podglądu wizualizacji dla podpisujących
			bool isVisualisationOnly = PrilaDex.DocumentsSystem.Services.DocumentsSystemManager.DocumentsSystemPlugin != null &&
				PrilaDex.DocumentsSystem.Services.DocumentsSystemManager.DocumentsSystemPlugin.AllowVisualisationOnly;

			// When the plugin allows visualisation only, the PDF selection is forced and the radio
			// group is hidden. Because _sel is then no longer ANY, the attachment check in
			// AfterWizardNextClicked passes.
			if (isVisualisationOnly)
			{
                _sel = PrilaDex.SigningSelection.EDF_SigningSelectionOnlyPDFVisualisation;
				chooseSelection = false;
			}

			if (chooseSelection)
			{
				rbData.Tag = PrilaDex.SigningSelection.EDF_SigningSelectionOnlyXMLData;
				rbData.Text = "Załącznik XML";
                rbVisualisation.Tag = PrilaDex.SigningSelection.EDF_SigningSelectionOnlyPDFVisualisation;
				rbVisualisation.Text = "Załącznik PDF";
                rbVisOrData.Tag = PrilaDex.SigningSelection.EDF_SigningSelectionBothPDFifExistsElsePlusXML;
				rbVisOrData.Text = "Załącznik PDF jeśli istnieje, w przeciwnym wypadku załącznik XML";

				// Ustawienie wybranego domyślnie w konfiguracji
				switch (defaultSelection)
				{
                    // Example: a configured default of OnlyXMLData checks rbData, whose
                    // CheckedChanged copies its Tag into _sel. A default of ANY matches no case,
                    // so the user must pick one before the step can finish.
                    case PrilaDex.SigningSelection.EDF_SigningSelectionOnlyXMLData:
					rbData.Checked = true;
					break;
                    case PrilaDex.SigningSelection.EDF_SigningSelectionOnlyPDFVisualisation:
					rbVisualisation.Checked = true;
					break;
                    case PrilaDex.SigningSelection.EDF_SigningSelectionBothPDFifExistsElsePlusXML:
					rbVisOrData.Checked = true;
					break;
				}
			}
			else
			{
				grpSelection.Visible = false;
			}
		}

		/// <summary>
		/// Runs every applicable check and accumulates failures in result, so several problems can
		/// be flagged at once. Only the identity lookups and the ownership check return false
		/// immediately.
		/// </summary>
		public bool AfterWizardNextClicked()
		{
			bool result = true;
		
			if (chooseSign)
			{
				if (cbx_Stamp.SelectedElement == null)
				{
					errProvider.SetError(cbx_Stamp, strMsgErr);
					result = false;
				}
				else
				{
					OwnStampElement ownStampElement = cbx_Stamp.SelectedElement as OwnStampElement;
					OwnSignatureElement ownSignatureElement = cbx_Stamp.SelectedElement as OwnSignatureElement;

					// An inactive sign is rejected outright, with the message worded for a stamp
					// or a signature.
					if ((ownStampElement != null && !ownStampElement.Sign.Active) ||
						(ownSignatureElement != null && !ownSignatureElement.Sign.Active))
					{
						strMsgErr = string.Format("{0} jest nieaktywn{1}",
							cbx_Stamp.SelectedElement is OwnStampElement ? "e-Pieczęć" : "e-Podpis",
							cbx_Stamp.SelectedElement is OwnStampElement ? "a" : "y");

						errProvider.SetError(cbx_Stamp, strMsgErr);
						result = false;
					}

					// A sign outside its Validfrom to Validto window is only a warning. The user
					// may confirm and continue; answering No records the error.
					if ((ownStampElement != null && (ownStampElement.Sign.Validfrom > SCTDateTime.Now || ownStampElement.Sign.Validto < SCTDateTime.Now)) ||
						(ownSignatureElement != null && (ownSignatureElement.Sign.Validfrom > SCTDateTime.Now || ownSignatureElement.Sign.Validto < SCTDateTime.Now)))
					{
						string strQuestion = string.Format("Wybran{1} {0} jest nieaktualn{1}. Czy na pewno chcesz {2} użyć?",
							cbx_Stamp.SelectedElement is OwnStampElement ? "e-Pieczęć" : "e-Podpis",
							cbx_Stamp.SelectedElement is OwnStampElement ? "a" : "y",
							cbx_Stamp.SelectedElement is OwnStampElement ? "jej" : "go");

						if (PrilaDex.Messenger.AskYesNo(strQuestion) == PrilaDex.MessengerResult.MrNo)
						{
							strMsgErr = string.Format("Wybran{1} {0} jest nieaktualn{1}",
								cbx_Stamp.SelectedElement is OwnStampElement ? "e-Pieczęć" : "e-Podpis",
								cbx_Stamp.SelectedElement is OwnStampElement ? "a" : "y");

							errProvider.SetError(cbx_Stamp, strMsgErr);
							result = false;
						}
					}

					// zabezpieczneiem przed podpisaniem dokumentu cudzym podpisem...
					if (ownSignatureElement != null)
					{
						// The signature's owner must equal the person linked to the logged-in user
						// id. A failed lookup is shown through ShowResult and stops validation,
						// and a user with no person cannot use any signature.
						IIdentifier ownUserId;

						if (PrilaDex.Messenger.ShowResult(FLoginService.GetCurrentUserId(out ownUserId)).Error)
						{
							return false;
						}

                        global::Symfonia.Common.Subjects.Persons.IPerson ownPerson;

						if (PrilaDex.Messenger.ShowResult(global::Symfonia.Common.Subjects.Persons.FPersons.GetPersonByUserId(ownUserId, out ownPerson)).Error)
						{
							return false;
						}

						if (ownSignatureElement != null && (ownPerson == null || ownSignatureElement.Sign.OwnerIdentifier != ownPerson.Id.GuidId))
						{
							errProvider.SetError(cbx_Stamp, "Nie można podpisać dokumentu podpisem innego użytkownika.");
							return false;
						}
					}
				}
			}

			// walidacja, czy wybrano rodzaj załącznika !!!
			if (chooseSelection)
			{
				// Still ANY means no radio button was ever checked; the error icon is attached to
				// the PDF option.
				if (_sel == PrilaDex.SigningSelection.EDF_SigningSelectionANY)
				{
					errProvider.SetError(rbVisualisation, "Nie wybrano rodzaju załącznika");
					result = false;
				}
			}

			return result;
		}

		/// <summary>
		/// The sender's Tag holds the SigningSelection assigned in the constructor. If the cast
		/// fails, for example on a null Tag, the exception is swallowed and _sel keeps its previous
		/// value.
		/// </summary>
		private void rbSelection_CheckedChanged(object sender, EventArgs e)
		{
            RadioButton obj = sender as RadioButton;

			if (obj != null)
			{
				try
				{
					_sel = (PrilaDex.SigningSelection)obj.Tag;
				}
				catch (Exception)
				{
				}
			}
		}

		/// <summary>
		/// Stays ANY when the radio group is hidden without the visualisation-only setting, since
		/// no handler ever runs.
		/// </summary>
		public PrilaDex.SigningSelection Selection
		{
			get
			{
				return _sel;
			}
		}
	}
}

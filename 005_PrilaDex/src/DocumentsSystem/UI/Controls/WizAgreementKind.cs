/*
 * Wizard page where the user picks the agreement direction, consent or objection, and whether to
 * generate a new agreement or register an existing one from a file. Each radio button carries a
 * dictionary Guid in its Tag. The CheckedChanged handlers copy the checked Tag into the two fields
 * and re-evaluate which controls are enabled. GetKindSettings reads the final choices back out.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace PrilaDex.DocumentsSystem.UI.Controls
{
	public partial class WizAgreementKind : UserControl
	{
		private Guid _directionGuid;
		private Guid _sourceGuid;

		public WizAgreementKind()
		{
			_directionGuid = Guid.Empty;
			_sourceGuid = Guid.Empty;
			InitializeComponent();
			InitializeManager();
		}

		private void InitializeManager()
		{
			grpKind.Text = "Rodzaj umowy";
			grpCreator.Text = "Sposób rejestracji umowy";
			grpObjection.Text = "Typ umowy";
			rbCreator1.Text = "Wygeneruj nową umowę";
			rbCreator2.Text = "Zarejestruj istniejącą umowę";

			// Tags must be set before any Checked assignment below, because the handlers cast Tag
			// to Guid; the chained assignment also seeds the field with the default.
			rbCreator1.Tag = _sourceGuid = DocumentsHierarchy.Dictionaries.AgreementSources.Elements.Created.Guid;
			rbCreator2.Tag = DocumentsHierarchy.Dictionaries.AgreementSources.Elements.Outside.Guid;

			rbKind1.Tag = _directionGuid = DocumentsHierarchy.Dictionaries.AgreementDirection.Elements.Theirs.Guid;
			rbKind2.Tag = DocumentsHierarchy.Dictionaries.AgreementDirection.Elements.My.Guid;
			rbKind3.Tag = DocumentsHierarchy.Dictionaries.AgreementDirection.Elements.Both.Guid;

			// Setting rbObjection1 fires SetAgreementCreatorEnable with _directionGuid already
			// Theirs, so rbCreator1 stays enabled and can then be checked.
			rbObjection1.Checked = true;
			rbCreator1.Checked = true;

			rbKind1.Checked = true;
		}

		/// <summary>
		/// Generating is allowed only for Theirs with consent; otherwise checking rbCreator2 fires
		/// rbCreator_CheckedChanged, switching _sourceGuid to Outside and enabling the file
		/// controls.
		/// </summary>
		private void SetAgreementCreatorEnable()
		{

			if (_directionGuid.Equals(DocumentsHierarchy.Dictionaries.AgreementDirection.Elements.Theirs.Guid)
				&& rbObjection1.Checked)
			{
				rbCreator1.Enabled = true;
			}
			else
			{
				rbCreator1.Enabled = false;
				rbCreator2.Checked = true;
			}
		}

		private void CheckCreatorEnable()
		{
			if (_sourceGuid.Equals(DocumentsHierarchy.Dictionaries.AgreementSources.Elements.Outside.Guid))
			{
				textBoxPlikUmowy.Enabled = true;
				buttonPlikUmowy.Enabled = true;
				labelPlikUmowy.Enabled = true;
			}
			else
			{
				textBoxPlikUmowy.Enabled = false;
				buttonPlikUmowy.Enabled = false;
				labelPlikUmowy.Enabled = false;
			}
		}

		#region --- Przycisk wyboru pliku umowy klienta ---

		private void buttonPlikUmowy_Click(object sender, EventArgs e)
		{
			try
			{
				if (openFile.ShowDialog() == DialogResult.OK)
				{
					textBoxPlikUmowy.Text = openFile.FileName;
				}
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}
		#endregion

		#region --- Walidacje w edytorach ---

		private void textBoxPlikUmowy_Validating(object sender, CancelEventArgs e)
		{
		}
		#endregion

		private void rbKind_CheckedChanged(object sender, EventArgs e)
		{
			RadioButton rb = (RadioButton)sender;
			if (rb.Checked)
			{
				_directionGuid = (Guid)rb.Tag;
				this.SetAgreementCreatorEnable();
			}
		}

		private void rbObjection_CheckedChanged(object sender, EventArgs e)
		{
			RadioButton rb = (RadioButton)sender;
			if (rb.Checked) this.SetAgreementCreatorEnable();
		}

		private void rbCreator_CheckedChanged(object sender, EventArgs e)
		{
			RadioButton rb = (RadioButton)sender;
			// Both the unchecked and the checked button raise this event; only the checked one
			// updates the field.
			if (rb.Checked) _sourceGuid = (Guid)rb.Tag;
			this.CheckCreatorEnable();
		}

		public void GetKindSettings(out Guid directionGuid, out bool objection, out Guid sourceGuid, out string fileName)
		{
			directionGuid = _directionGuid;
			// True when "Sprzeciw" is selected.
			objection = this.rbObjection2.Checked;
			sourceGuid = _sourceGuid;
			// Returned whatever the source, even while the text box is disabled.
			fileName = textBoxPlikUmowy.Text;
		}
	}
}

/*
 * Lets the user pick a file, a description and an attachment group, validates them, and hands the
 * result back through public fields that the caller reads once the dialog closes with
 * DialogResult.OK. On load it queries ProductionGroupType records whose GroupTypName equals
 * WichFieldName through Uow and binds the first match's ProductionAttachmentsGroups to the group
 * lookup. The browse button opens a file dialog filtered by the chosen mode and pre-fills the path
 * and description. Save validates, then either reads the file bytes into Picture or keeps the path
 * in Link. Load and save read Uow, WichFieldName and GridV, which only the three-argument
 * constructor sets.
 */
using DevExpress.Data.Filtering;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.Xpo;
using PrilaDex.Manufacturing.Core.Business;
using System;
using System.IO;
using System.Windows.Forms;

namespace PrilaDex.Manufacturing.UI.UI
{
    public partial class frmAddDocument : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// Filled with the file bytes only in save-to-database mode (radio index 0); Link is filled
        /// only in link mode, so the caller sees one of them set.
        /// </summary>
        public byte[] Picture;
        public string Description = string.Empty;
        public string Extension = string.Empty;
        public string Link = string.Empty;
        /// <summary>
        /// Save sets this to 1 in both modes.
        /// </summary>
        public int PicureType = 1;
        /// <summary>
        /// Holds the ID of the selected attachment group, because Load sets the lookup's
        /// ValueMember to "ID".
        /// </summary>
        public int GroupID;
        public string GroupDescripton = string.Empty;
        public string WichFieldName = string.Empty;
        public GridView GridV;
        public UnitOfWork Uow;
        /// <summary>
        /// wichFieldName selects the group type shown in the lookup, uow is the session that query
        /// runs in, and gridView is the list of existing attachments checked for duplicate
        /// descriptions.
        /// </summary>
        public frmAddDocument(string wichFieldName, UnitOfWork uow, GridView gridView)
        {
            InitializeComponent();
            this.WichFieldName = wichFieldName;
            this.Uow = uow;
            this.GridV = gridView;
        }

        public frmAddDocument()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Sets Abort and not Cancel, so callers should test for OK and not for Cancel.
        /// </summary>
        public void btnAnuluj_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Abort;
            this.Close();
        }

        public void btnAddFile_Click(object sender, EventArgs e)
        {
            try
            {
                string wynik = "";
                // Locks the inputs while validating; the finally block unlocks them, so after a
                // validation message the user can correct the fields and retry.
                Enable(false);
              
                if (String.IsNullOrEmpty(btnPathFile.Text) || !File.Exists(btnPathFile.Text))
                {
                    wynik = String.Format("\nPlik nie istnieje we wskazanej lokalizacji. [{0}]", btnPathFile.Text);
                }
                
                if (String.IsNullOrEmpty(teDescriptionDoc.Text))
                {
                    wynik = "\nOpis nie może być pusty.";
                }
                else
                {
                    // The comparison is exact and case-sensitive against every row's Description,
                    // so "Plan" and "plan" do not count as duplicates.
                    if (GridV.RowCount > 0)
                    {
                        for (int i = 0; i < GridV.RowCount; i++)
                        {
                            if (GridV.GetRowCellValue(i, "Description").ToString() == teDescriptionDoc.Text)
                            {
                                wynik = "\nIstnieje już załącznik z podanym opisem.";
                                break;
                            }
                        }
                    }
                }

                if (String.IsNullOrEmpty(comboBoxEditGroup.Text))
                {
                    wynik = "\nKatalog nie może być pusty.";
                }

                FileInfo fi = new FileInfo(btnPathFile.Text);

                // The size limit applies only in save-to-database mode; in link mode only the path
                // is kept, so any size passes. A file of 15,999,999 bytes passes, one of
                // 16,000,000 fails.
                if (fi.Length > 15999999 && radioGroup1.SelectedIndex == 0)
                {
                    wynik = "\nWielkość pliku przekracza dopuszczalny rozmiar 15 MB.";
                }

                if (!string.IsNullOrEmpty(wynik))
                {
                    DevExpress.XtraEditors.XtraMessageBox.Show("Błąd podczas walidacji danych.\n\n" + wynik, "Informacja", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                else
                {
                    Description = teDescriptionDoc.Text;
                    // Index 0 stores the content in the database and index 1 stores only a link to
                    // the file.
                    if (radioGroup1.SelectedIndex == 0)
                    {
                        byte[] content = null;
                        if (!String.IsNullOrEmpty(btnPathFile.Text))
                        {
                            content = System.IO.File.ReadAllBytes(btnPathFile.Text);
                        }
                        if (content != null)
                        {
                            Picture = content;
                        }
                    }
                    else
                    {
                        Link = btnPathFile.Text;
                    }

                    // Taken in both modes and includes the leading dot, e.g. "C:\doc\Plan.pdf"
                    // gives ".pdf".
                    Extension = Path.GetExtension(btnPathFile.Text);
                    PicureType = 1;
                    // The cast to int relies on EditValue holding the group's ID.
                    GroupID = (int)comboBoxEditGroup.EditValue;
                    GroupDescripton = comboBoxEditGroup.Text;
                    this.DialogResult = DialogResult.OK;
                    this.Close();
                }
            }
            catch (Exception ex)
            {
                Enable(true);
                UIErrorMessage error = new UIErrorMessage("Błąd podczas zapisu pliku.", ex.Message + "\n\n" + ex.StackTrace, "Błąd", MessageBoxIcon.Error);
                DialogResult wynik = error.ShowDialog();
            }
            finally
            {
                Enable(true);
            }
        }

        /// <summary>
        /// Toggles all input controls together so that no second click or edit can start while work
        /// is running; any exception while toggling is swallowed.
        /// </summary>
        public void Enable(bool enable)
        {
            try
            {
                radioGroup1.Enabled = enable;
                comboBoxEditGroup.Enabled = enable;
                btnPathFile.Enabled = enable;
                teDescriptionDoc.Enabled = enable;
                btnAddFile.Enabled = enable;
                btnAnuluj.Enabled = enable;
            }
            catch
            {
            }
        }

        public void btnPathFile_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            try
            {
                OpenFileDialog openFileDialog = new OpenFileDialog();

                // Save mode offers only the listed document and image types, while link mode
                // accepts any file.
                if (radioGroup1.SelectedIndex == 0)
                {
                    openFileDialog.Filter = "Obsługiwane formaty (*.pdf; *.doc; *.docx; *.rtf; *.xls; *.xlsx; *.txt; *.ini; *.xml; *.jpg; *.png; *.bmp; *.gif; *.tiff; *.tif) | *.pdf; *.doc; *.docx; *.rtf; *.xls; *.xlsx; *.txt; *.ini; *.xml; *.jpg; *.png; *.bmp; *.gif; *.tif; *.tiff; | Tekstowe ( *.txt; *.ini; *.xml) | *.txt; *.ini; *.xml; | Word (*.doc; *.docx; *.rtf) | *.doc; *.docx; *.rtf;  | Excel (*.xls; *.xlsx) | *.xls; *.xlsx | PDF (*.pdf) | *.pdf; | Graficzne (*.jpg; *.png; *.bmp; *.gif; *.tiff; *.tif) | *.jpg; *.png; *.bmp; *.gif; *.tif; *.tiff; ";
                    openFileDialog.FilterIndex = 1;
                    openFileDialog.Title = "Wskaż plik";
                }
                else
                {
                    openFileDialog.Filter = "Wszystkie formaty (*.*)|*.*";
                }

                DialogResult result = openFileDialog.ShowDialog();
                if (result == DialogResult.OK)
                {
                    // The chosen file's size is checked before it is accepted.
                    Enable(false);
                    FileInfo fi = new FileInfo(openFileDialog.FileName);
                    // In save mode the file must be strictly under 15,999,999 bytes; link mode
                    // accepts any size.
                    if (fi.Length < 15999999 || radioGroup1.SelectedIndex == 1)
                    {
                        btnPathFile.Text = openFileDialog.FileName;
                        // Overwrites any typed description with the file name without extension,
                        // e.g. "C:\doc\Plan.pdf" gives "Plan".
                        teDescriptionDoc.Text = Path.GetFileNameWithoutExtension(openFileDialog.FileName);
                    }
                    else
                    {
                        DevExpress.XtraEditors.XtraMessageBox.Show("Wielkość pliku przekracza dopuszczalny rozmiar 15 MB.", "Uwaga", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        // Clearing the path makes a later Save report that no file exists at the
                        // given location.
                        btnPathFile.Text = "";
                    }
                }
            }
            catch (Exception ex)
            {
                Enable(true);
                UIErrorMessage error = new UIErrorMessage("Błąd podczas próby zapisu pliku.", ex.Message + "\n\n" + ex.StackTrace, "Błąd", MessageBoxIcon.Error);
                DialogResult wynik = error.ShowDialog();
            }
            finally
            {
                Enable(true);
            }
        }

        public void frmAddDocument_Load(object sender, EventArgs e)
        {
            try
            {
                // Passes WichFieldName as a query parameter rather than building it into the
                // criteria text.
                CriteriaOperator filter = CriteriaOperator.Parse("[GroupTypName] = ?", this.WichFieldName);
                XPCollection<ProductionGroupType> listaGrup = new XPCollection<ProductionGroupType>(Uow, filter);

                // When no group type matches, the lookup gets no data source and Save then stops
                // with the empty-group message.
                if (listaGrup.Count > 0)
                {
                    var pAttachemntsGroup = comboBoxEditGroup.Properties;

                    // Only the first matching group type is used, even if several share the name.
                    pAttachemntsGroup.DataSource = listaGrup[0].ProductionAttachmentsGroups;
                    pAttachemntsGroup.DisplayMember = "GroupDescription";
                    pAttachemntsGroup.ValueMember = "ID";
                    pAttachemntsGroup.Columns.Clear();
                    pAttachemntsGroup.Columns.Add(new LookUpColumnInfo { FieldName = "GroupDescription", Caption = "Grupa" });

                    if (listaGrup[0].ProductionAttachmentsGroups.Count > 0)
                    {
                        // Preselects the first group so the user can save without opening the
                        // lookup.
                        comboBoxEditGroup.EditValue = listaGrup[0].ProductionAttachmentsGroups[0].ID;
                    }
                }
            }
            catch (Exception ex)
            {
                UIErrorMessage error = new UIErrorMessage("Błąd podczas łądowania listy grup.", ex.Message + "\n\n" + ex.StackTrace, "Błąd", MessageBoxIcon.Error);
                DialogResult wynik = error.ShowDialog();
            }
        }
    }
}

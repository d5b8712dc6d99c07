using System;
using System.ComponentModel;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using Symfonia.Common.Defs;

namespace Symfonia.Common.UI.Controls
{
    /// <summary>
    /// A list control of the program's windows: a caption, a tool strip with the save/cancel and select buttons where
    /// their locations put them, and a grid whose rows a derived control reads, saves and restores. With the explicit
    /// edit mode the grid takes changes only after <see cref="EnterEditMode"/>; reading, saving and cancelling end it.
    /// </summary>
    public abstract class SdcListControl : UserControl, INotifyPropertyChanged
    {
        readonly Label caption = new Label { Dock = DockStyle.Top, Height = 20, TextAlign = ContentAlignment.MiddleLeft };
        readonly ToolStrip toolStrip = new ToolStrip { Dock = DockStyle.Top, GripStyle = ToolStripGripStyle.Hidden };
        readonly ToolStripButton saveButton = new ToolStripButton("Zapisz");
        readonly ToolStripButton cancelButton = new ToolStripButton("Anuluj");
        readonly ToolStripButton selectAllButton = new ToolStripButton("Zaznacz wszystkie");
        readonly ToolStripButton selectNoneButton = new ToolStripButton("Odznacz wszystkie");
        SdcToolStripItemLocation saveCancelButtonsLocation = SdcToolStripItemLocation.Right;
        SdcToolStripItemLocation selectButtonsLocation = SdcToolStripItemLocation.Left;
        bool inEditMode, readOnly, explicitEditMode = true, loaded;

        protected SdcListControl()
        {
            Grid = new GridControl { Dock = DockStyle.Fill };
            View = new GridView(Grid);
            Grid.MainView = View;
            View.CellValueChanged += (s, e) => OnPropertyChanged(e.Column?.FieldName ?? string.Empty);
            saveButton.Click += (s, e) => SaveChanges();
            cancelButton.Click += (s, e) => CancelChanges();
            selectAllButton.Click += (s, e) => SelectAll(true);
            selectNoneButton.Click += (s, e) => SelectAll(false);
            Controls.Add(Grid);
            Controls.Add(toolStrip);
            Controls.Add(caption);
            PlaceButtons();
            ApplyEditState();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public GridControl Grid { get; }

        public GridView View { get; }

        public string Label { get => caption.Text; set => caption.Text = value; }

        public Icon Icon { get; set; }

        public int ImageIndex { get; set; }

        public string ImageKey { get; set; }

        public bool IsMainDetailControl { get; set; }

        public bool IsMasterControl { get; set; }

        /// <summary>Milliseconds a window waits after the focused row changes before it acts on the new one.</summary>
        public int ItemSelectionDelay { get; set; }

        /// <summary>Reads the data when the control first gets the focus.</summary>
        public bool LoadOnEnter { get; set; }

        /// <summary>Reads the data when the control is loaded.</summary>
        public bool ReadOnLoad { get; set; }

        /// <summary>Shows the errors of reading and saving in a message box.</summary>
        public bool Verbose { get; set; }

        public new Size PreferredSize { get; set; }

        public EditModeType EditMode { get; set; }

        public WorkAsSelectionWindowMode WorkAsSelectionWindow { get; set; }

        /// <summary>Changes are taken only after <see cref="EnterEditMode"/> (otherwise whenever the control is not read-only).</summary>
        public bool ExplicitEditMode { get => explicitEditMode; set { explicitEditMode = value; ApplyEditState(); } }

        public bool ReadOnly { get => readOnly; set { readOnly = value; ApplyEditState(); } }

        /// <summary>Whether the grid takes changes now.</summary>
        public bool Editable => !readOnly && (inEditMode || !explicitEditMode);

        public SdcToolStripItemLocation SaveCancelButtonsLocation { get => saveCancelButtonsLocation; set { saveCancelButtonsLocation = value; PlaceButtons(); } }

        public SdcToolStripItemLocation SelectButtonsLocation { get => selectButtonsLocation; set { selectButtonsLocation = value; PlaceButtons(); } }

        /// <summary>Where the add/delete, close, details and use buttons stand; this control has none of those actions.</summary>
        public SdcToolStripItemLocation AddDeleteButtonsLocation { get; set; }

        public SdcToolStripItemLocation CloseButtonLocation { get; set; }

        public SdcToolStripItemLocation DetailsButtonLocation { get; set; }

        public SdcToolStripItemLocation UseButtonLocation { get; set; }

        public void EnterEditMode()
        {
            if (readOnly) return;
            inEditMode = true;
            ApplyEditState();
        }

        /// <summary>Reads the rows anew (dropping unsaved changes) and ends the edit mode.</summary>
        public IResult ReadData(object parameter)
        {
            loaded = true;
            return Finish(ReadRows(parameter));
        }

        public bool IsDataChanged(object parameter) => HasChanges();

        /// <summary>Saves the changed rows and ends the edit mode.</summary>
        public IResult SaveChanges()
        {
            Grid.EndEdit();
            return Finish(HasChanges() ? SaveRows() : new CResult("SdcListControl.SaveChanges"));
        }

        /// <summary>Puts the rows back as they were read or last saved and ends the edit mode.</summary>
        public void CancelChanges()
        {
            Grid.CancelEdit();
            RestoreRows();
            Finish(new CResult("SdcListControl.CancelChanges"));
        }

        protected abstract IResult ReadRows(object parameter);

        protected abstract bool HasChanges();

        protected abstract IResult SaveRows();

        protected abstract void RestoreRows();

        /// <summary>Ticks (or clears) every row; the select buttons call it while the grid takes changes.</summary>
        protected abstract void SetAllSelected(bool selected);

        protected void OnPropertyChanged(string propertyName) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (ReadOnLoad && !loaded) ReadData(null);
        }

        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);
            if (LoadOnEnter && !loaded) ReadData(null);
        }

        IResult Finish(IResult result)
        {
            inEditMode = false;
            ApplyEditState();
            Grid.RefreshDataSource();
            if (Verbose && result != null && result.Error) MessageBox.Show(this, string.Join(Environment.NewLine, result.GetErrors().Select(x => x.Message)), Label ?? string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Error);
            return result;
        }

        void SelectAll(bool selected)
        {
            if (!Editable) return;
            SetAllSelected(selected);
            Grid.RefreshDataSource();
            OnPropertyChanged(string.Empty);
        }

        void ApplyEditState()
        {
            View.OptionsBehavior.Editable = Editable;
            Grid.RefreshDataSource();
            saveButton.Enabled = cancelButton.Enabled = selectAllButton.Enabled = selectNoneButton.Enabled = Editable;
        }

        void PlaceButtons()
        {
            toolStrip.Items.Clear();
            Place(selectButtonsLocation, selectAllButton, selectNoneButton);
            Place(saveCancelButtonsLocation, saveButton, cancelButton);
            toolStrip.Visible = toolStrip.Items.Count > 0;
        }

        void Place(SdcToolStripItemLocation location, params ToolStripItem[] items)
        {
            if (location == SdcToolStripItemLocation.None) return;
            foreach (var item in items)
            {
                item.Alignment = location == SdcToolStripItemLocation.Right ? ToolStripItemAlignment.Right : ToolStripItemAlignment.Left;
                toolStrip.Items.Add(item);
            }
        }
    }
}

/*
 * Shows the firm's yes/no parameters as check boxes grouped in boxes, and writes them back.
 * LoadData asks ParametersService for every group with its values, rebuilds the boxes and pairs
 * each ParameterValue with its check box. Toggling any box marks the control changed and enables
 * Save. PerformSave copies each box's state into its ParameterValue, passes the whole list to
 * ParametersService in a single call, clears the changed mark and raises ElementChanged. Rejecting
 * changes just loads again, which also clears the mark.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using PrilaDex.Tools;
using PrilaDex.UI;
using Symfonia.Common.Defs;

namespace PrilaDex.DocumentsSystem.UI.Controls
{
    /// <summary>
    /// The firm's settings: the yes/no parameters registered with ParametersService, a box per
    /// group and a check box per parameter. LoadData reads them afresh from the database
    /// configuration; Save (PerformSave) writes them all back in one go.
    /// </summary>
    public class FirmSettingsControl : UserControl, IListedDetailedControl, IHelpInfo
    {
        private readonly FlowLayoutPanel _groups = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, WrapContents = false, AutoScroll = true };
        private readonly Button _save = new Button { Text = "Zapisz", Width = 90, Enabled = false };
        private readonly ToolTip _toolTip = new ToolTip();
        /// <summary>
        /// The only link PerformSave has between the screen and the data; it is rebuilt on every
        /// successful load.
        /// </summary>
        private readonly List<KeyValuePair<ParameterValue, CheckBox>> _values = new List<KeyValuePair<ParameterValue, CheckBox>>();
        /// <summary>
        /// Set by the first toggle after a load and cleared by a load or a successful save;
        /// _SetChanged keeps the Save button's Enabled equal to it.
        /// </summary>
        private bool _changed;

        public FirmSettingsControl()
        {
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 33 };
            buttons.Controls.Add(_save);
            // The save result, error or not, is shown to the user.
            _save.Click += (s, e) => Messenger.ShowResult(PerformSave());
            Controls.Add(_groups);
            Controls.Add(buttons);
        }

        public event NotifyEventHandler ElementChanged;
        public event NotifyEventHandler ChangesRejected;
        public event NotifyEventHandler<IListedDetailedElement> ElementSet;

        public string HelpKeyWord { get { return "150001"; } }
        public bool CanEdit { get { return true; } }
        public Control Control { get { return this; } }
        public bool HasUnsavedChanges { get { return _changed; } }
        public Size MinimalRequiredSize { get { return new Size(400, 300); } }

        /// <summary>Shows the parameters with their current values; an error is shown to the user.</summary>
        public void LoadData()
        {
            IEnumerable<ParametersGroupData> groups;
            IResult result = ParametersService.GetAllDefinedBoolParametersWithValues(out groups);
            // On error the boxes already shown, _values and the changed mark are left as they
            // were.
            if (result.Error)
            {
                Messenger.ShowError(result);
                return;
            }
            _groups.SuspendLayout();
            try
            {
                _groups.Controls.Clear();
                // Cleared together with the controls, so no pair refers to a check box that is no
                // longer shown.
                _values.Clear();
                foreach (ParametersGroupData group in groups)
                {
                    FlowLayoutPanel boxes = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, WrapContents = false, AutoSize = true };
                    foreach (ParameterData parameter in group.Parameters)
                    {
                        // Checked is set before the CheckedChanged handler is attached, so
                        // building the box does not mark the control changed.
                        CheckBox check = new CheckBox { Text = parameter.Definition.Name, Checked = parameter.Value.Value, AutoSize = true };
                        _toolTip.SetToolTip(check, parameter.Definition.Description);
                        check.CheckedChanged += (s, e) => _SetChanged(true);
                        boxes.Controls.Add(check);
                        _values.Add(new KeyValuePair<ParameterValue, CheckBox>(parameter.Value, check));
                    }
                    GroupBox box = new GroupBox { Text = group.GroupName, AutoSize = true, MinimumSize = new Size(360, 0), Padding = new Padding(6) };
                    box.Controls.Add(boxes);
                    _groups.Controls.Add(box);
                }
            }
            finally
            {
                _groups.ResumeLayout();
            }
            // The freshly read values count as unchanged, so Save starts disabled.
            _SetChanged(false);
        }

        public void SetElement(IListedDetailedElement elementToEdit, NotifyEventHandler<RefreshMode, IListedDetailedElement> refreshHandler, out bool forceCancel, out bool elementExists)
        {
            forceCancel = false;
            // The element only decides elementExists; the values loaded do not depend on it.
            elementExists = elementToEdit != null;
            LoadData();
            if (ElementSet != null)
                ElementSet(elementToEdit);
        }

        public void ClearElement(out bool forceCancel)
        {
            forceCancel = false;
        }

        /// <summary>Forgets the changes: the values are read again.</summary>
        public bool SetElementUnchanged()
        {
            LoadData();
            if (ChangesRejected != null)
                ChangesRejected();
            return true;
        }

        public IResult PerformSave()
        {
            CResult result = new CResult("FirmSettingsControl.PerformSave");
            try
            {
                // With nothing changed, the fresh result is returned without calling the service.
                if (!_changed)
                    return result;
                List<ParameterValue> values = new List<ParameterValue>();
                foreach (KeyValuePair<ParameterValue, CheckBox> pair in _values)
                {
                    // Writes into the ParameterValue objects from the last load, so they keep the
                    // new values even if the service call then fails.
                    pair.Key.Value = pair.Value.Checked;
                    values.Add(pair.Key);
                }
                // On a service error the changed mark stays set and Save stays enabled.
                if (result.Check(ParametersService.SetBoolParametersValues(values)).Error)
                    return result;
                _SetChanged(false);
                if (ElementChanged != null)
                    ElementChanged();
            }
            catch (Exception e)
            {
                // Exceptions are added to the result, not thrown, so the Save click shows them
                // like any other error.
                result.Add(e);
            }
            return result;
        }

        private void _SetChanged(bool changed)
        {
            _changed = changed;
            _save.Enabled = changed;
        }
    }
}

namespace Symfonia.Common.UI.Controls
{
    /// <summary>Where a group of buttons stands on a control's tool strip (None hides it).</summary>
    public enum SdcToolStripItemLocation { None, Left, Right }

    /// <summary>How a data control enters editing: Explicit waits for EnterEditMode.</summary>
    public enum EditModeType { Explicit }

    /// <summary>Whether a list control works as a window that selects elements (None: it does not).</summary>
    public enum WorkAsSelectionWindowMode { None }
}

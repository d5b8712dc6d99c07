/*
 * A text box that inserts macro text from a grid. Once its template is applied, it listens for
 * clicks on the grid part named PART_ItemList. A click on a row reads that row's property named by
 * MacroPath through reflection and inserts the text at the caret. Inserting clears the bindable
 * IsDropDownOpen flag, and coercion keeps that flag false until the control is loaded.
 */
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Grid;
using System.Windows.Input;
using System.ComponentModel;

namespace PrilaDex.Common.Controls
{
    public class MacroComboBox : TextBox
    {

        public static readonly DependencyProperty IsDropDownOpenProperty;
        public static readonly DependencyProperty MacrosSourceProperty;
        public static readonly DependencyProperty MacroPathProperty;
        public static readonly DependencyProperty DescriptionPathProperty;

        #region Constructors
        static MacroComboBox()
        {

            // Binds two-way by default, so a binding to IsDropDownOpen pushes the click-driven
            // close back to its source without Mode=TwoWay.
            IsDropDownOpenProperty = DependencyProperty.Register(
                "IsDropDownOpen",
                typeof(bool),
                typeof(MacroComboBox),
                new FrameworkPropertyMetadata(
                    false,
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    OnIsDropDownOpenChanged,
                    CoerceIsDropDownOpen));

            MacrosSourceProperty = DependencyProperty.Register(
                "MacrosSource",
                typeof(IEnumerable),
                typeof(MacroComboBox),
                new FrameworkPropertyMetadata(null, new PropertyChangedCallback(OnMacrosSourceChanged)));

            MacroPathProperty = DependencyProperty.Register(
                "MacroPath",
                typeof(string),
                typeof(MacroComboBox),
                new FrameworkPropertyMetadata("Value"));

            DescriptionPathProperty = DependencyProperty.Register(
                "DescriptionPath",
                typeof(string),
                typeof(MacroComboBox),
                new FrameworkPropertyMetadata("Description"));

            // Makes the control use a style keyed by its own type instead of the TextBox style,
            // and the PART_ItemList grid comes from that style's template.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(MacroComboBox), new FrameworkPropertyMetadata(typeof(MacroComboBox)));

        }
        #endregion

        #region ItemsList

        private GridControl ItemsList
        {
            get { return this.Template.FindName("PART_ItemList", this) as GridControl; }
        }

        #endregion

        #region OnApplyTemplate

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // The handler is attached each time a template is applied, to whichever grid the new
            // template holds.
            this.ItemsList.PreviewMouseDown += ItemsList_PreviewMouseDown;
        }

        #endregion

        #region ItemsList_PreviewMouseDown

        private void ItemsList_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {

            var gridControl = sender as GridControl;
            var gridView = (TableView)gridControl.View;
            TextBox textBox = this;

            // Hit testing from the element actually clicked tells whether the press landed on a
            // data row, so clicks elsewhere in the grid are ignored.
            var hi = gridView.CalcHitInfo(e.OriginalSource as DependencyObject);
            if (hi.InRow)
            {

                var row = gridControl.GetRow(hi.RowHandle);
                // Reads the property named by MacroPath (default "Value") from the row object by
                // reflection, and a null property value leaves the text unchanged.
                var macroPath = row.GetType().GetProperty(MacroPath).GetValue(row, null)?.ToString();

                if (macroPath != null)
                {

                    // Inserts at the caret and moves the caret past the insertion: Text "ab",
                    // caret 1 and macro "{X}" give "a{X}b" with the caret at 4.
                    var index = textBox.CaretIndex;
                    textBox.Text = textBox.Text.Insert(index, macroPath);
                    textBox.CaretIndex = index + macroPath.Length;
                    // Focus returns to the text box so typing resumes right after the inserted
                    // macro.
                    textBox.Focus();
                    this.IsDropDownOpen = false;
                    FocusManager.SetFocusedElement(this, textBox);

                }

            }

        }

        #endregion

        #region Public Properties

        #region IsDropDownOpen

        [Browsable(false)]
        [Category("Appearance")]
        [Bindable(true)]
        public bool IsDropDownOpen
        {
            get { return (bool)GetValue(IsDropDownOpenProperty); }
            set { SetValue(IsDropDownOpenProperty, value); }
        }

        private static object CoerceIsDropDownOpen(DependencyObject d, object value)
        {
            // A request to open is coerced to false while the control is not yet loaded, and
            // closing passes through unchanged.
            return (bool)value && !((MacroComboBox)d).IsLoaded 
                ? false 
                : value;
        }

        private static void OnIsDropDownOpenChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {

        }

        #endregion

        #region MacrosSource

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Bindable(true)]
        public IEnumerable MacrosSource
        {
            get { return (IEnumerable)GetValue(MacrosSourceProperty); }
            set
            {
                // Assigning null through this setter clears the local value instead of storing
                // null, so a lower-precedence value such as a style setter can apply again.
                if (value == null)
                {
                    ClearValue(MacrosSourceProperty);
                }
                else
                {
                    SetValue(MacrosSourceProperty, value);
                }
            }
        }

        private static void OnMacrosSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {

        }

        #endregion

        #region MacroPath

        [Bindable(true)]
        public string MacroPath 
        {
            get { return (string)GetValue(MacroPathProperty); }
            set { SetValue(MacroPathProperty, value); }
        }

        #endregion

        #region DescriptionPath

        [Bindable(true)]
        public string DescriptionPath
        {
            get { return (string)GetValue(DescriptionPathProperty); }
            set { SetValue(DescriptionPathProperty, value); }
        }

        #endregion

        #endregion
    }
}

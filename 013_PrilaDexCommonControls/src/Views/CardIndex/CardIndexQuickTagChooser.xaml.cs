/*
 * A combo-box editor that picks one tag name for the record identified by AssociatedId, drawing
 * its list from the tag provider. Setting SelectedItem reloads the editor's items, filters them
 * and shows the current name. Closing the popup normally with a different name writes it back
 * through the provider's SetTag and then focuses the enclosing grid TableView. The popup refuses
 * to open when the provider reports that tag changes are not allowed.
 */
using PrilaDex.Common.Controls.Helpers;
using PrilaDex.Common.Interfaces.CardIndex;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Data.Filtering;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Interfaces.Entities;

namespace PrilaDex.Common.Controls.Views.CardIndex
{
    /// <summary>
    /// Interaction logic for CardIndexQuickTagChooser.xaml
    /// </summary>
    public partial class CardIndexQuickTagChooser : UserControl
    {
        #region Initialization
        /// <summary>
        /// Source of the tag list, the permission check used before opening and the SetTag call
        /// used after closing.
        /// </summary>
        public static readonly DependencyProperty TagProviderProperty =
            DependencyProperty.Register(nameof(TagProvider),
                typeof(ICardIndexTagProvider), typeof(CardIndexQuickTagChooser),
                new PropertyMetadata(null));

        /// <summary>
        /// Identifier passed to SetTag so the provider knows which record the chosen tag belongs
        /// to; defaults to 0.
        /// </summary>
        public static readonly DependencyProperty AssociatedIdProperty =
            DependencyProperty.Register(nameof(AssociatedId),
                typeof(int), typeof(CardIndexQuickTagChooser),
                new PropertyMetadata(0));

        /// <summary>
        /// Tag name currently assigned; every change runs OnSelectedItemChanged, which rebuilds the
        /// editor state.
        /// </summary>
        public static readonly DependencyProperty SelectedItemProperty =
            DependencyProperty.Register(nameof(SelectedItem),
                typeof(string), typeof(CardIndexQuickTagChooser),
                new PropertyMetadata(null, OnSelectedItemChanged));

        public CardIndexQuickTagChooser()
        {
            InitializeComponent();
        }

        public bool Initialized;

        public ICardIndexTagProvider TagProvider
        {
            get { return (ICardIndexTagProvider)GetValue(TagProviderProperty); }
            set { SetValue(TagProviderProperty, value); }
        }

        public int AssociatedId
        {
            get { return (int)GetValue(AssociatedIdProperty); }
            set { SetValue(AssociatedIdProperty, value); }
        }


        public IEnumerable<CardIndexTag> Tags { get => TagProvider.Tags; }

        public string SelectedItem
        {
            get { return (string)GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }


        private static void OnSelectedItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var chooser = d as CardIndexQuickTagChooser;
            // A null name returns early, so the items source, filter and edit value stay as they
            // were.
            if (chooser.SelectedItem == null)
            {
                return;
            }
            // The items source is reassigned on each non-null change, so the list reflects the
            // provider's tags at that moment.
            chooser.TagsComboBoxEdit.ItemsSource = chooser.TagProvider?.Tags;
            // retrieve the deleted selected tag if it is used in any list
            chooser.TagsComboBoxEdit.FilterCriteria = CriteriaOperator.Parse("([IsActive] = ? OR [Name] = ?)", true, chooser.SelectedItem);

            // Set after the filter so the selected name is among the items the filter keeps, even
            // when that tag is inactive.
            chooser.TagsComboBoxEdit.EditValue = chooser.SelectedItem;
        }

        #endregion Initialization

        #region Popup 
        private void TagsComboBoxEdit_PopupClosed(object sender, ClosePopupEventArgs e)
        {
            // Only a normal close with a changed value writes; reselecting the same name or
            // cancelling writes nothing, and SelectedItem itself is not changed here.
            if (e.CloseMode == PopupCloseMode.Normal && (string)e.EditValue != SelectedItem)
            {
                TagProvider.SetTag(AssociatedId, (string)e.EditValue);
            }
            VisualTreeHelpers.FindAncestor<TableView>(this)?.Focus(); //full refresh, always
            // Marks the close event as handled so it is not processed further up the element tree.
            e.Handled = true;
        }

        private void TagsComboBoxEdit_PopupClosing(object sender, ClosingPopupEventArgs e)
        {
            if (sender is UIElement uiElement)
            {
                // Capturing and immediately releasing the mouse takes capture away from whichever
                // element held it and leaves no element holding it as the popup closes.
                uiElement.CaptureMouse();
                uiElement.ReleaseMouseCapture();
            }
        }

        private void TagsComboBoxEdit_PopupOpening(object sender, OpenPopupEventArgs e)
        {
            // Compared with false, so a null provider (null result) lets the popup open; only an
            // explicit false cancels.
            if (TagProvider?.IsTagChangeAllowed() == false)
            {
                e.Cancel = true;
            }
        }
        #endregion Popup. 

    }
}

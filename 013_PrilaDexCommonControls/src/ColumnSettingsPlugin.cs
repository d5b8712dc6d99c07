/*
 * Sets grid columns up as lookup editors over tag lists. The abstract base holds a registered name
 * and the PreapereColumn hook. The tag subclass turns each tag from its provider into a row that
 * shows the tag's description, stores its name as the value and carries its active flag.
 */
namespace PrilaDex.Common.Controls
{
    using DevExpress.Xpf.Grid;
    using PrilaDex.Common.Interfaces.CardIndex;
    using System.Linq;
    using DevExpress.Xpf.Grid.LookUp;

    public abstract class ColumnSettingsPlugin<T> : IColumnSettingsPlugin<T>
    {
        public string RegisteredName { get; set; }

        public abstract bool PreapereColumn(object column);
    }

    public class TagColumnSettingsPlugin<T> : ColumnSettingsPlugin<T>
    {
        private readonly ICardIndexTagProvider<T> cardIndexTagProvider;

        public TagColumnSettingsPlugin(ICardIndexTagProvider<T> cardIndexTagProvider)
        {
            this.cardIndexTagProvider = cardIndexTagProvider;
        }

        public override bool PreapereColumn(object column)
        {
            // Only DevExpress GridColumn instances are changed; any other object is left alone and
            // false tells the caller nothing was applied.
            if (column is GridColumn gridColumn)
            {
                var editSettings = new LookUpEditSettings();
                // The value and display members name ColumnItem properties through nameof, so
                // renaming a property keeps these bindings in step.
                editSettings.ValueMember = nameof(ColumnItem.Value);
                editSettings.DisplayMember = nameof(ColumnItem.Description);

                // The projection is deferred, so the provider's Tags are enumerated when the
                // editor reads ItemsSource, not at this line.
                editSettings.ItemsSource = cardIndexTagProvider.Tags.Select(x => new ColumnItem
                {
                    Description = x.Description,
                    Value = x.Name,
                    IsActive = x.IsActive
                });
                editSettings.IsPopupAutoWidth = false;

                gridColumn.EditSettings = editSettings;

                return true;
            }

            return false;
        }

        /// <summary>
        /// One row of the lookup list, built fresh from a tag each time the items are enumerated.
        /// </summary>
        private class ColumnItem
        {
            [System.ComponentModel.DisplayName("Opis")]
            public string Description { get; set; }

            [System.ComponentModel.DisplayName("Wartość")]
            public string Value { get; set; }

            [System.ComponentModel.DisplayName("Aktywność")]
            public bool IsActive { get; set; }
        }

    }
}

namespace PrilaDex
{
    /// <summary>
    /// Data kinds of list features. They drive display and filtering.
    /// </summary>
    public enum ListedDetailedElementFeatureType
    {
        text,
        link,
        listSingle,
        listMulti,
        date,
        integer,
        money,
        number,
        yesNo,
        trueFalse,
        dictionarySingle,
        enumSingle,
        listWithTitle,
        listWithShortcut,
        listWithTitleLike,
        listWithShortcutLike,
        // Fixed-list (combo box) features of part 004; ContractorService reads the same kind as Enum.
        Fixed,
        Enum = Fixed,
        // Names the documents list (005) uses for the kinds of its document features.
        Text = text, Dictionary = dictionarySingle, Hyperlink = link, Numeric = number, Date = date, CheckBox = yesNo, ComboBox = Fixed,
        GhostbackButton, Subject, InternalStatus, ExternalStatus, CancelingStatus
    }
}

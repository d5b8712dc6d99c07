namespace PrilaDex
{
    /// <summary>
    /// Where a new top-level menu goes relative to the firm and Help menus.
    /// </summary>
    public enum PredefinedMenuLocation
    {
        /// <summary>
        /// Insert new menu item before firm operations menu
        /// </summary>
        BeforeFirm,
        /// <summary>
        /// Insert new menu item after firm group but before Help menu item
        /// </summary>
        BeforeHelp,
        /// <summary>
        /// Insert new menu item after Help menu item
        /// </summary>
        AfterHelp
    }
}

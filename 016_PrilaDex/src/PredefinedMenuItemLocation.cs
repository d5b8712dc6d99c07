namespace PrilaDex
{
    /// <summary>
    /// Fixed menu slots for added items. Which ones are available depends on whether a firm is
    /// open.
    /// </summary>
    public enum PredefinedMenuItemLocation
    {
        /// <summary>
        /// Location in Desktop module User Module items. Avaliable when firma is unopen
        /// </summary>
        FirmUnloaded,
        /// <summary>
        /// Location in Desktop module User Security items. Avaliable when firma is open
        /// </summary>
        FirmLoaded,
        /// <summary>
        /// Location in Help menu
        /// </summary>
        Help,
        /// <summary>
        /// Location in new menu unload firm part
        /// </summary>
        CustomUnloaded,
        /// <summary>
        /// Location in new menu security part
        /// </summary>
        CustomLoaded
    }
}

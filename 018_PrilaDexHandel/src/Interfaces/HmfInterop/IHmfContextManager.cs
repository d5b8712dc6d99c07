namespace PrilaDex.Handel.Interfaces.HmfInterop
{
    /// <summary>
    /// Holds the department and inventory currently selected in the legacy core, along with
    /// per-user defaults.
    /// </summary>
    public interface IHmfContextManager
    {
        /// <summary>
        /// Sets current department ID. If new department ID is set, inventory ID is cleared.
        /// </summary>
        /// <param name="departmentId">New department ID</param>
        void SetDepartment(int departmentId);

        /// <summary>
        /// Sets current inventory ID.
        /// </summary>
        void SetInventory(int inventoryId);

        /// <summary>
        /// Retrieves current department ID.
        /// </summary>
        int GetSelectedDepartment();

        /// <summary>
        /// Returns the current inventory. It is cleared whenever SetDepartment changes the
        /// department.
        /// </summary>
        int GetSelectedInventory();

        int GetDefaultDepartmentForCurrentUser();

        int GetDefaultInventoryForCurrentUser();

        int GetDefaultPaymentFormForCurrentUser();

        int GetDefaultPaymentRegistryForCurrentUser();
    }
}

using System;

namespace PrilaDex.Handel.Interfaces.HmfInterop
{
    /// <summary>
    /// Stand-in for the trade program's current department and warehouse (chosen in the host program
    /// that runs these parts inside it, which is not here): it keeps what is set through it, and nothing
    /// is selected (0) until then. The current user's defaults are the host program's settings: asking
    /// for them says so.
    /// </summary>
    public class HmfContextManager : IHmfContextManager
    {
        private int departmentId;
        private int inventoryId;

        public void SetDepartment(int departmentId)
        {
            if (departmentId != this.departmentId)
                inventoryId = 0;
            this.departmentId = departmentId;
        }

        public void SetInventory(int inventoryId) => this.inventoryId = inventoryId;

        public int GetSelectedDepartment() => departmentId;

        public int GetSelectedInventory() => inventoryId;

        public int GetDefaultDepartmentForCurrentUser() => throw NotHere();

        public int GetDefaultInventoryForCurrentUser() => throw NotHere();

        public int GetDefaultPaymentFormForCurrentUser() => throw NotHere();

        public int GetDefaultPaymentRegistryForCurrentUser() => throw NotHere();

        private static NotSupportedException NotHere() =>
            new NotSupportedException("Ustawienia domyślne użytkownika przechowuje program handlowy, którego tu nie ma.");
    }
}

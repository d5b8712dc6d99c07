/*
 * Extends BindingList with bulk loading and a notification that fires before an appointment is
 * removed. Fill turns ListChanged events off, optionally clears the list, adds the items through
 * AddRange and then restores the caller's event setting. RemoveItem raises RemovingItem before the
 * base removal runs, so handlers can still reach the item at the given index.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Accountancies.BusinessServices.Entities;

namespace Accountancies.ApplicationServices
{
    /// <typeparam name="TAppointment">
    /// Class that represents a plannable object. 
    /// </typeparam>
    public class CustomAppointmentBindingList<TAppointment> : BindingList<TAppointment> where TAppointment : CustomAppointment
    {
        /// <summary>
        /// Raised with ItemDeleted and the index while the item is still in the list; BindingList's
        /// own ListChanged for a deletion comes only after removal.
        /// </summary>
        public event EventHandler<ListChangedEventArgs> RemovingItem;

        public void AddRange(IEnumerable<TAppointment> appointments)
        {
            if (appointments == null)
            {
                throw new ArgumentNullException("appointments");
            }

            foreach (var appointment in appointments)
            {
                this.Add(appointment);
            }
        }

        public void Fill(IEnumerable<TAppointment> appointments, bool clearExistingItems)
        {
            if (appointments == null)
            {
                throw new ArgumentNullException("appointments");
            }

            bool raiseEventsValue = this.RaiseListChangedEvents;
            // With events off, neither the clear nor the adds raise ListChanged, and nothing here
            // raises a reset afterwards.
            this.RaiseListChangedEvents = false;

            try
            {
                if (clearExistingItems && Count > 0)
                {
                    // Clearing the inner Items list skips ClearItems, so RemovingItem is not
                    // raised for the cleared appointments.
                    Items.Clear();
                }

                AddRange(appointments);
            }
            finally
            {
                // Restored in finally so that an exception from the enumeration or from an Add
                // still leaves the original event setting in place.
                RaiseListChangedEvents = raiseEventsValue;
            }
        }

        public void Fill(IEnumerable<TAppointment> appointments)
        {
            Fill(appointments, false);
        }

        protected override void RemoveItem(int index)
        {
            if (RemovingItem != null) RemovingItem.Invoke(this, new ListChangedEventArgs(ListChangedType.ItemDeleted, index));
            base.RemoveItem(index);
        }
    }
}

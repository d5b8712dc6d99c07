/*
 * Keeps the current user's scheduler appointments in step with CustomAppointmentRepository. The
 * constructor first runs InitializeLabelsAndStutuses, which creates the repositories the
 * appointment load needs. It then loads the user's appointments and wires list events, so edits
 * are saved, deletions from the main list are deleted in the store, and deletions from the per-day
 * list cascade into the main list. It also sets up one default label and a status list, seeding
 * two statuses when the store has none.
 */
using DevExpress.Xpf.Scheduler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Media;
using PrilaDex.Common.Wpf.Commands;
using Accountancies.BusinessServices.Entities;
using Accountancies.DAL.Repositories;
using PrilaDex.Common.Wpf.Validation.Attributes;
using PrilaDex.Users.Interfaces.Services;

namespace Accountancies.ApplicationServices.ViewModels
{
    public class ReminderMasterViewModel: PrilaDex.Common.Wpf.ViewModel.ViewModelBase
    {

        #region Repositories

        CustomAppointmentStatusRepository statusRepository;
        CustomAppointmentRepository appointmentRepository;
        #endregion

        #region Services

        private ILoginService loginService;

        #endregion

        #region Properties

        public AppointmentLabelCollection Labels { get; set; }
        public AppointmentStatusCollection Statuses { get; set; }
        public CustomAppointmentBindingList<CustomAppointment> CustomAppointments { get; set; }
        public CustomAppointmentBindingList<CustomAppointment> SelectedDayAppointments { get; set; }

        #endregion
        
        #region Constructors and methods

        public ReminderMasterViewModel(ILoginService loginService)
            : base()
        {
            // Must come first: appointmentRepository is only assigned inside this call and is used
            // a few lines below.
            InitializeLabelsAndStutuses();
            this.loginService = loginService;

            CustomAppointments = new CustomAppointmentBindingList<CustomAppointment>();
            // Reads loginService.CurrentUser, so a user must be logged in when this view model is
            // built.
            CustomAppointments.AddRange(appointmentRepository.GetAppointments(loginService.CurrentUser.Id));
            // The handlers are attached after AddRange, so loading existing appointments does not
            // trigger saves.
            CustomAppointments.ListChanged += CustomAppointments_ListChanged;
            CustomAppointments.RemovingItem += CustomAppointments_RemovingItem;
            SelectedDayAppointments = new CustomAppointmentBindingList<CustomAppointment>();
            SelectedDayAppointments.RemovingItem += SelectedDayAppointments_RemovingItem;
        }

        /// <summary>
        /// Removes the same object from the main list, which fires CustomAppointments_RemovingItem
        /// and deletes it from the store. The item is read at e.NewIndex, which relies on the event
        /// firing while it is still in the list.
        /// </summary>
        private void SelectedDayAppointments_RemovingItem(object sender, ListChangedEventArgs e)
        {
            if(e.ListChangedType == ListChangedType.ItemDeleted)
            {
                CustomAppointment appointment = SelectedDayAppointments[e.NewIndex];
                CustomAppointments.Remove(appointment);
            }
        }

        /// <summary>
        /// Every deletion from the main list, direct or cascaded from the day list, is passed to
        /// the repository.
        /// </summary>
        private void CustomAppointments_RemovingItem(object sender, ListChangedEventArgs e)
        {
            if(e.ListChangedType == ListChangedType.ItemDeleted)
            {
                CustomAppointment appointment = CustomAppointments[e.NewIndex];
                appointmentRepository.DeleteAppointment(appointment);
            }
        }

        /// <summary>
        /// On ItemChanged, stamps the current user's id before saving, so every saved appointment
        /// belongs to that user. An Id of zero or less marks an item not yet stored.
        /// </summary>
        private void CustomAppointments_ListChanged(object sender, ListChangedEventArgs e)
        {
            if(e.ListChangedType == ListChangedType.ItemChanged)
            {
                CustomAppointments[e.NewIndex].UserId = loginService.CurrentUser.Id;
                if(CustomAppointments[e.NewIndex].Id <= 0)
                {
                    // this is a new appointment, so it shoul be put in the selected appointments for the day.
                    SelectedDayAppointments.Add(CustomAppointments[e.NewIndex]);
                }
                appointmentRepository.SaveAppointment(CustomAppointments[e.NewIndex]);
            }
        }

        /// <summary>
        /// Creates both repositories and the label and status collections. Statuses are read once;
        /// when the store returns none, the two defaults are added and the list is read again, so
        /// Statuses holds the stored versions.
        /// </summary>
        private void InitializeLabelsAndStutuses()
        {
            appointmentRepository = new CustomAppointmentRepository();
            Labels = new AppointmentLabelCollection();
            AppointmentLabel label = new AppointmentLabel(
                (Color)ColorConverter.ConvertFromString("White"), 
                "Domyślny"
                );
            Labels.Add(label);            

            Statuses = new AppointmentStatusCollection();
            statusRepository = new CustomAppointmentStatusRepository();
            var allStatuses = statusRepository.GetAllStatuses();
            if(allStatuses.Count == 0)
            {
                // this is new and the database is empty, so the database has just been created
                statusRepository.AddStatus(new CustomAppointmentStatus() 
                {
                    DisplayName = "Nowe",
                    MenuCaption = "Nowe",
                    Color = (Color)ColorConverter.ConvertFromString("Green")
                });
                statusRepository.AddStatus(new CustomAppointmentStatus()
                {
                    DisplayName = "Zakończone",
                    MenuCaption = "Zakończone",
                    Color = (Color)ColorConverter.ConvertFromString("Blue")
                });
                allStatuses = statusRepository.GetAllStatuses();
            }
            foreach(CustomAppointmentStatus status in allStatuses)
            {
                Statuses.Add(status);
            }
        }


        /// <summary>
        /// The Required attribute supplies the validation message for an empty subject; the setter
        /// raises PropertyChanged on every assignment.
        /// </summary>
        [Required(ErrorMessage = "Dodaj tytuł zadania")]
        public string NewSubject { get { return newsubject; } set { newsubject = value; OnPropertyChanged("NewSubject"); } }
        private string newsubject;
        #endregion
    }
}

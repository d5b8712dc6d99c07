using System.Data.Entity;
using Accountancies.BusinessServices.Entities;
using PrilaDex.Common.SQL.DAL;

namespace Accountancies.DAL
{
    /// <summary>
    /// The program's own tables: configured modules, the users' reminders with their statuses, and the
    /// users' roles with the operations they grant.
    /// A context opens DefaultConnectionString when one is set (the database upgrade sets the
    /// administrator's), else the company database of ConnectionStringSupplier. The schema is made
    /// by the migrations (AccDBUpgrade), never by the context itself.
    /// </summary>
    public class AccountanciesDbContext : DbContext
    {
        private static readonly object sync = new object();
        private static string defaultConnectionString;

        static AccountanciesDbContext()
        {
            System.Data.Entity.Database.SetInitializer<AccountanciesDbContext>(null);
        }

        public AccountanciesDbContext()
            : base(DefaultConnectionString ?? ConnectionStringSupplier.ConnectionString)
        {
        }

        protected AccountanciesDbContext(string connectionString)
            : base(connectionString)
        {
        }

        public static string DefaultConnectionString
        {
            get { lock (sync) { return defaultConnectionString; } }
            set { lock (sync) { defaultConnectionString = value; } }
        }

        public static void ClearDefaultConnectionString()
        {
            DefaultConnectionString = null;
        }

        public DbSet<ApplicationModule> ApplicationModules { get; set; }

        public DbSet<CustomAppointment> CustomAppointments { get; set; }

        public DbSet<CustomAppointmentStatus> CustomAppointmentStatuses { get; set; }

        public DbSet<UsersAcc.Interfaces.Repositories.OperationAcc> Operations { get; set; }

        public DbSet<UsersAcc.Interfaces.Repositories.UserRoleView> UserRoles { get; set; }

        public DbSet<UsersAcc.Interfaces.Repositories.OperationRoleView> RoleOperations { get; set; }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // The scheduler's status class is no table of its own: its values are columns of the
            // stored statuses.
            modelBuilder.Ignore<DevExpress.Xpf.Scheduler.AppointmentStatus>();
            modelBuilder.Entity<ApplicationModule>().ToTable("AccApplicationModules");
            modelBuilder.Entity<CustomAppointment>().ToTable("AccCustomAppointments");
            // The colour (a struct) is not mapped; ColorText stores it.
            modelBuilder.Entity<CustomAppointmentStatus>().ToTable("AccCustomAppointmentStatuses");
            modelBuilder.Entity<UsersAcc.Interfaces.Repositories.OperationAcc>().ToTable("AccOperations");
            modelBuilder.Entity<UsersAcc.Interfaces.Repositories.UserRoleView>().ToTable("AccUserRoles").HasKey(r => new { r.UserId, r.RoleId });
            modelBuilder.Entity<UsersAcc.Interfaces.Repositories.OperationRoleView>().ToTable("AccRoleOperations").HasKey(r => new { r.RoleId, r.OperationId });
        }
    }
}

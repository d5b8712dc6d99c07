/*
 * Holds one settings object of type T, loaded from the repository's database context the first
 * time Settings is read. Save writes it back under the repository's lock. The Lazy wrapper makes
 * sure Load runs only once.
 */
using System;
using System.Windows;
using Symfonia.MF.Reports.Models;
using Symfonia.MF.Reports.Models.Settings;
using PrilaDex.Reports.Services.Interfaces.Database;
using IUnitOfWork = Symfonia.MF.Reports.Data.DbContext.ProductionDbContext;

namespace PrilaDex.Reports.Services.Services.Settings
{
    public class GenericSettingsService<T> where T : SettingsBase, new()
    {
        private readonly IDatabaseRepository _databaseRepository;

        private readonly IUnitOfWork _unitOfWork;
        private readonly Lazy<T> _settings;


        public GenericSettingsService(IDatabaseRepository databaseRepository)
        {
            try
            {
                _databaseRepository = databaseRepository;
                _unitOfWork = _databaseRepository.GetDbContext();
                _settings = new Lazy<T>(CreateSettings<T>);
            }
            catch (Exception e)
            {
                MessageBox.Show($@"{e}");
            }
        }

        public void Save()
        {
            lock (_databaseRepository.Locker)
            {
                // Settings that were never read are not written back, but SaveChanges still runs
                // for any other pending changes on the shared context.
                if (_settings.IsValueCreated) _settings.Value.Save(_unitOfWork);
                _unitOfWork.SaveChanges();
            }
        }

        private G CreateSettings<G>() where G : SettingsBase, new()
        {
                var settings = new G();
                settings.Load(_unitOfWork);
                return settings;
        }

        public T Settings => _settings.Value;

    }
}

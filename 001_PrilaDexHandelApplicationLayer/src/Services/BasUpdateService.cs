/*
 * Polls the BasUpdate records every five seconds while a database is open and passes each new
 * record to every resolved IBasUpdatePlugin. Opening a database resolves the plugins, creates a
 * fresh cancellation source and starts the timer. Closing it stops the timer, cancels, clears the
 * plugins and resets LastBasId. Each tick runs doCheckNetChanges on a background task, unless a
 * previous task is still marked as running. LastBasId is the shared cursor: records with a higher
 * Id are new, and 0 means no baseline has been taken yet.
 */
using PrilaDex.App.Interfaces.BasUpdate;
using PrilaDex.Database.Interfaces;
using PrilaDex.Handel.BusinessLayer.DTO;
using PrilaDex.Handel.Interfaces;
using Symfonia.Common.Dictionaries;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using Symfonia.Common.Eventing.EventBroker;
using Unity;
using Unity.Lifetime;
using Unity.Resolution;
using Timer = System.Timers.Timer;

namespace PrilaDex.Handel.ApplicationLayer.Services
{
    public class BasUpdateService
    {
        private IDatabaseManager databaseManager;
        private IBasUpdateRepository basUpdateRepository;

        private IUnityContainer container;

        private CancellationTokenSource cts;

        /// <summary>
        /// Highest record Id already handled. A value of 0 makes the next check record a baseline
        /// instead of publishing anything.
        /// </summary>
        private int LastBasId { get; set; }
        private Timer timer = new Timer { Enabled = false, Interval = 5000 };
        /// <summary>
        /// A tick that launches a task sets this flag, and that task's continuation clears it, so
        /// ticks arriving mid-check are skipped.
        /// </summary>
        private bool taskProcessing = false;


        private List<IBasUpdatePlugin> plugins;

        public BasUpdateService(IUnityContainer container, IDatabaseManager databaseManager, IBasUpdateRepository basUpdateRepository)
        {
            this.container = container;
            this.databaseManager = databaseManager;
            this.basUpdateRepository = basUpdateRepository;

            this.databaseManager.DatabaseOpened += databaseManager_DatabaseOpened;
            this.databaseManager.DatabaseClosing += databaseManager_DatabaseClosing;

            timer.Elapsed += onTimer;            
        }

        private void onTimer(object sender, ElapsedEventArgs e)
        {
            try
            {
                if (taskProcessing)
                {
                    Console.WriteLine("Another BasUpdate Task is running...");
                    return;
                }
                taskProcessing = true;

                var task = new Task<bool>(() =>
                {
                    return doCheckNetChanges(cts.Token);

                }, cts.Token);
                // With default options the continuation runs however the task ends (returned,
                // faulted or cancelled), so the flag is released in each case.
                task.ContinueWith(completedTask =>
                {
                    return taskProcessing = false;
                });

                task.Start();
                
            }
            catch
            {
                taskProcessing = false;
            }
        }

        private void databaseManager_DatabaseOpened(object sender, Database.Interfaces.DatabaseEventArgs e)
        {
            plugins = container.ResolveAll<IBasUpdatePlugin>().ToList();

            cts = new CancellationTokenSource();

            timer.Start();
        }

        private void databaseManager_DatabaseClosing(object sender, Database.Interfaces.CancelDatabaseEventArgs e)
        {
            timer.Stop();
            cts?.Cancel();
            plugins?.Clear();
            // Clearing the cursor makes the next opened database take its own baseline rather than
            // being compared against this one's Ids.
            LastBasId = 0;
        }

        private bool doCheckNetChanges(CancellationToken ct)
        {
            if (ct.IsCancellationRequested)
                return true;
            if (LastBasId == 0) // first fetch (first pull)
            {
                LastBasId = basUpdateRepository.GetLastId();
                return true;
            }

            var basUpdates = basUpdateRepository.GetAllRecordsWithHigherId(LastBasId);
            if (basUpdates == null || !basUpdates.Any())
                return true;

            foreach (var basUpdate in basUpdates)
            {
                // Cancelling mid-batch clears the cursor, so the next run rebaselines instead of
                // republishing part of this batch.
                if (ct.IsCancellationRequested) { LastBasId = 0; return true; }

                // Lets plugins tell changes made on this terminal from changes made elsewhere.
                basUpdate.isLocalChange = basUpdate.TerminalId == TerminalIdSupplier.TerminalId;
                foreach (var plugin in plugins)
                {
                    if (ct.IsCancellationRequested) { LastBasId = 0; return true; }
                    plugin.PublishBasUpdateInfo(basUpdate);
                }
                                   
            }

            // Example: a cursor of 100 and fetched Ids 101, 102 and 105 leave the cursor at 105,
            // whatever order the records came in.
            LastBasId = basUpdates.Max(x => x.Id);
            return true;
        }
    }
}

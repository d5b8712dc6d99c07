/*
 * Acts as a static hub between the application core and its host. It offers a guarded one-time
 * Initialize that only records completion, two slots that each hold a single host callback, and
 * forwarding calls that pass status lists and panel settings to those callbacks. A notifier has to
 * be registered before SetStatus or RegisterSpaceForStatus has any effect; until then those calls
 * do nothing and still return a result. The Initialize and callback methods add exceptions to the
 * returned CResult instead of throwing them.
 */
using Symfonia.Common.Defs;
using Symfonia.Common.DAL;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Resources;

namespace PrilaDex.Tools
{
    public static class ApplicationStarter
    {
        /// <summary>
        /// Serves both as the lock object for Initialize and, through its conversion to bool, as
        /// the flag showing that initialization is done.
        /// </summary>
        private static BoolLock _initialized = new BoolLock(false);
        private static bool _initializing;

        /// <summary>
        /// Once the flag is set, later calls return a new result at once without touching state.
        /// The lock makes concurrent callers wait, so only one thread sets the flag.
        /// </summary>
        public static IResult Initialize()
        {
            CResult result = new CResult("ApplicationStarter.Initialize");
            try
            {
                // dla bezpieczeñstwa mo¿liwa jest tylko jedna inicjalizacja w danym czasie
                lock (_initialized)
                {
                    // najpierw sprawdzam czy nie zosta³a ju¿ wykonana inicjalizacja lub, czy nie wykonywana aktualnie (nie jest to istotne)
                    if (_initializing || _initialized)
                        return result;

                    // je¿eli nie jest to mo¿na przyst¹piæ do inicjalizacji
                    try
                    {
                        // na o¿¹dany czas oflagowuje np. na potrzeby inicjalizuj¹cych moduhów wew¹trz elementów systemu
                        _initializing = true;

                        _initialized.State = true;
                    }
                    finally
                    {
                        // po prostu czyszczê flagê inicjalizacji na "czas ogólny"
                        _initializing = false;
                    }
                }
            }
            catch (Exception ex)
            {
                result.Add(ex);
            }
            // zwracam wynik
            return result;
        }
        /// <summary>
        /// Each slot holds one callback; registering again replaces the previous callback rather
        /// than adding another.
        /// </summary>
        private static NotifyEventHandler<List<StatusItem>, bool>? _statusBarNotifier = null;
        private static NotifyEventHandler<StatusPanelSettings, bool>? _registerPanelStatus = null;
        public static IResult RegisterStatusSetNotifier(NotifyEventHandler<List<StatusItem>, bool> callback)
        {
            CResult result = new CResult("ApplicationStarter.RegisterStatusBar");
            try
            {
                _statusBarNotifier = callback;
            }
            catch (Exception ex)
            {
                result.Add(ex);
            }
            return result;
        }
        public static IResult RegisterSpaceNotifier(NotifyEventHandler<StatusPanelSettings, bool> callback)
        {
            CResult result = new CResult("ApplicationStarter.RegisterStatusBar");
            try
            {
                _registerPanelStatus = callback;
            }
            catch (Exception ex)
            {
                result.Add(ex);
            }
            return result;
        }

        public static IResult SetStatus(List<StatusItem> statuses, bool clean)
        {
            CResult result = new CResult("ApplicationStarter.SetStatus");
            try
            {
                // With no notifier registered, the null-conditional call skips the invoke. An
                // exception thrown by the callback is recorded in the result and does not reach
                // the caller.
                _statusBarNotifier?.Invoke(statuses, clean);
            }
            catch (Exception ex) { result.Add(ex); }
            return result;
        }

        public static IResult RegisterSpaceForStatus(StatusPanelSettings space, bool leftSide)
        {
            CResult result = new CResult("ApplicationStarter.RegisterSpaceForStatus");
            try
            {
                _registerPanelStatus?.Invoke(space, leftSide);
            }
            catch (Exception ex) { result.Add(ex); }
            return result;
        }

        public static Version GetCoreVersion()
        {
            Assembly asm = typeof(PrilaDex.Tools.ApplicationStarter).Assembly;
            if (asm != null)
            {
                AssemblyName asmName = asm.GetName();
                if (asmName != null)
                    return asmName.Version;
            }
            return new Version(1, 0, 0, 0);
        }
    }
}

/*
 * Runs registered callbacks on a 15-second System.Timers.Timer, and calls each one only while
 * FCommonServer reports an open session. Initialize wires the Elapsed handler and empties the
 * list, and Add and Remove keep the list free of duplicates under a lock. Start and Stop control
 * the timer separately, so Start is needed after Initialize before anything runs.
 */
using System.Collections.Generic;
using System.Timers;
using Symfonia.Common.Defs;


namespace PrilaDex.Tools
{
    public static class AutomationRefresh
    {
        private static List<NotifyEventHandler> _list = new List<NotifyEventHandler>();
        private static Timer _timer = new Timer( 15000);

        public static void Initialize()
        {
            lock (_list)
            {
                // Unhooking before hooking keeps the handler attached exactly once, even when
                // Initialize is called repeatedly.
                _timer.Elapsed -= timer_Elapsed;
                _list.Clear();
                _timer.Elapsed += timer_Elapsed;
            }
        }

        public static void Add(NotifyEventHandler method)
        {
            lock (_list)
            {
                if (!_list.Contains(method))
                {
                    _list.Add(method);
                }
            }
        }

        public static void Remove(NotifyEventHandler method)
        {
            lock (_list)
            {
                if (_list.Contains(method))
                {
                    _list.Remove(method);
                }
            }
        }


        public static void Start()
        {
            _timer.Start();
        }

        public static void Stop()
        {
            _timer.Stop();
        }


        public static void Deinitialize()
        {
            lock (_list)
            {
                _timer.Elapsed -= timer_Elapsed;
                _list.Clear();
            }
        }

        #region envets
        private static void timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Pausing the timer during the run keeps ticks from overlapping, so the next tick
            // comes 15 seconds after all callbacks finish.
            _timer.Stop();
            foreach (var method in _list)
            {
                if (FCommonServer.CurrentSessionOpened)
                {
                    method.Invoke();
                }
            }
            _timer.Start();
        }
        #endregion
    }
}

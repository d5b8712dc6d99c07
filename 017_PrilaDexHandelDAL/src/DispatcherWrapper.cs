/*
 * Runs a callback synchronously on the WPF application's dispatcher thread, blocking the caller.
 */
using System;
using System.Windows;

namespace PrilaDex.Handel.Dal
{
    public class DispatcherWrapper : IDispatcherWrapper
    {
        public void Invoke(Action callback)
        {
            Application.Current.Dispatcher.Invoke(callback);
        }
    }
}

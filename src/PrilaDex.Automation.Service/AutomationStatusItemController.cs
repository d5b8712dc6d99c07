using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Tools;
using Symfonia.Common.Defs;

namespace PrilaDex.Automation.Service
{
    /// <summary>
    /// The automation's field in the main window's status bar: how many tasks wait or run, and how
    /// many ended with an error, kept up to date as the automation service reports task changes.
    /// </summary>
    public static class AutomationStatusItemController
    {
        private const string _statusAutomation = "3d1e6f0a-6b7c-4a4e-9f51-2b8a7c0d4e6f";
        private static BoolLock _initialized = new BoolLock(false);

        /// <summary>Registers the field once and shows the current state in it.</summary>
        public static IResult Initialize()
        {
            CResult result = new CResult("AutomationStatusItemController.Initialize");
            try
            {
                lock (_initialized)
                {
                    if (_initialized)
                        return result;
                    if (result.Add(ApplicationStarter.RegisterSpaceForStatus(new StatusPanelSettings(250) { StatusItemID = _statusAutomation }, false)).Error)
                        return result;
                    AutomationService.TaskChanged += (s, e) => Refresh();
                    _initialized.State = true;
                }
                result.Add(Refresh());
            }
            catch (Exception e)
            {
                result.Add(e);
            }
            return result;
        }

        private static IResult Refresh()
        {
            List<ITask> tasks = AutomationService.GetTasks(null);
            int working = tasks.Count(t => t.State == TaskState.Waiting || t.State == TaskState.Running);
            int errors = tasks.Count(t => t.State == TaskState.Error);
            string text = working > 0 ? string.Format("Automat: zadania w toku: {0}", working) : string.Empty;
            StatusItem item;
            if (errors > 0)
                item = new StatusErrorItem((text.Length > 0 ? text + ", " : "Automat: ") + string.Format("zadania z błędem: {0}", errors), null, _statusAutomation);
            else if (working > 0)
                item = new StatusWorkItem(text, null, _statusAutomation);
            else
                item = new StatusItem(string.Empty, null, string.Empty, _statusAutomation);
            return ApplicationStarter.SetStatus(new List<StatusItem> { item }, false);
        }
    }
}

// Entry point of the manufacturing program: ./build.sh start manufacturing [login] [password]
using System;
using System.Configuration;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using PrilaDex.Manufacturing.UI.Application;
using Symfonia.Common.Defs;

namespace PrilaDex.Manufacturing.Start
{
    internal static class Program
    {
        [STAThread]
        private static int Main(string[] args)
        {
            System.Windows.Forms.Application.EnableVisualStyles();
            var settings = ConfigurationManager.AppSettings;
            string login = args.Length > 0 ? args[0] : settings["Login"];
            string password = args.Length > 1 ? args[1] : string.Empty;
            UISessionData session = null;
            IResult result = ManufacturingStart.Connect(settings);
            if (result.Success)
                result = ManufacturingStart.LogOn(login, password, string.Equals(settings["Forte"], "true", StringComparison.OrdinalIgnoreCase), out session);
            if (result.Error)
            {
                string message = string.Join(Environment.NewLine, result.GetErrors<Exception>(true).Select(e => e.Message).Distinct());
                Console.Error.WriteLine(message);
                XtraMessageBox.Show(message, "Produkcja", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return 1;
            }
            System.Windows.Forms.Application.Run(ManufacturingStart.CreateMainForm(session, out _));
            return 0;
        }
    }
}

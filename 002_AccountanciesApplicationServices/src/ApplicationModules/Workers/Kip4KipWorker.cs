/*
 * Kip-line module KIP; its names and executable equal KipWorker's, so only ProductLine, and hence
 * Key, tells them apart.
 */
using Accountancies.BusinessServices.Enums;

namespace Accountancies.ApplicationServices.ApplicationModules.Workers
{
    public class Kip4KipWorker : BaseWorker
    {
        public Kip4KipWorker()
        {
            AppCode = ShortName = "KIP";
            FullName = "Symfonia ERP Kadry i Płace";
            ExeFileName = "SageKiP.exe";

            ProductLine = ModuleProductLineEnum.Kip;
        }
    }
}

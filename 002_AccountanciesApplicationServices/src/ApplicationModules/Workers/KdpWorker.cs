/*
 * Podatki-line module KDP with matching AppCode and ShortName and amkd.exe as its executable file
 * name.
 */
using Accountancies.BusinessServices.Enums;

namespace Accountancies.ApplicationServices.ApplicationModules.Workers
{
    public class KdpWorker : BaseWorker
    {
        public KdpWorker()
        {
            AppCode = ShortName = "KDP";
            FullName = "Symfonia 2.0 Kadry i Płace";
            ExeFileName = "amkd.exe";

            ProductLine = ModuleProductLineEnum.Podatki;
        }
    }
}

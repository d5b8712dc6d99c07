/*
 * Podatki-line module STP with identical AppCode and ShortName and amst.exe as its executable file
 * name.
 */
using Accountancies.BusinessServices.Enums;

namespace Accountancies.ApplicationServices.ApplicationModules.Workers
{
    public class StpWorker : BaseWorker
    {
        public StpWorker()
        {
            AppCode = ShortName = "STP";
            FullName = "Symfonia 2.0 Środki Trwałe";
            ExeFileName = "amst.exe";

            ProductLine = ModuleProductLineEnum.Podatki;
        }
    }
}

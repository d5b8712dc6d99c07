/*
 * Podatki-line module HMP with matching AppCode and ShortName and amhm.exe as its executable file
 * name.
 */
using Accountancies.BusinessServices.Enums;

namespace Accountancies.ApplicationServices.ApplicationModules.Workers
{
    public class HmpWorker : BaseWorker
    {
        public HmpWorker()
        {
            AppCode = ShortName = "HMP";
            FullName = "Symfonia 2.0 Handel";
            ExeFileName = "amhm.exe";

            ProductLine = ModuleProductLineEnum.Podatki;
        }
    }
}

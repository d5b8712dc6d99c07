/*
 * Podatki-line module FKP, using one value for AppCode and ShortName and naming amfk.exe as its
 * executable.
 */
using Accountancies.BusinessServices.Enums;

namespace Accountancies.ApplicationServices.ApplicationModules.Workers
{
    public class FkpWorker : BaseWorker
    {
        public FkpWorker()
        {
            AppCode = ShortName = "FKP";
            FullName = "Symfonia 2.0 Finanse i Księgowość";
            ExeFileName = "amfk.exe";

            ProductLine = ModuleProductLineEnum.Podatki;
        }
    }
}

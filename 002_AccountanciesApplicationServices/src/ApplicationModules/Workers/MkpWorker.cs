/*
 * Podatki-line module MKP with matching AppCode and ShortName; mkp.exe is already lowercase, so
 * Normalize leaves it unchanged.
 */
using Accountancies.BusinessServices.Enums;

namespace Accountancies.ApplicationServices.ApplicationModules.Workers
{
    public class MkpWorker : BaseWorker
    {
        public MkpWorker()
        {
            AppCode = ShortName = "MKP";
            FullName = "Symfonia Start 2.0 Mała Księgowość";
            ExeFileName = "mkp.exe";

            ProductLine = ModuleProductLineEnum.Podatki;
        }
    }
}

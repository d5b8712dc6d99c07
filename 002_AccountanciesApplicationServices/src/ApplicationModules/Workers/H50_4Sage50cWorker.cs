/*
 * Symfonia3-line module whose AppCode H50 differs from its ShortName HMF, which it shares with an
 * Evnedor-line worker.
 */
using Accountancies.BusinessServices.Enums;

namespace Accountancies.ApplicationServices.ApplicationModules.Workers
{
    public class H50_4Sage50cWorker : BaseWorker
    {
        public H50_4Sage50cWorker()
        {
            AppCode = "H50";
            ShortName = "HMF";
            FullName = "Symfonia Handel";
            ExeFileName = "Sage50H.exe";

            ProductLine = ModuleProductLineEnum.Symfonia3;
        }
    }
}

/*
 * Describes a Podatki-line module whose AppCode and ShortName are both EDS, with its display name
 * and executable.
 */
using Accountancies.BusinessServices.Enums;

namespace Accountancies.ApplicationServices.ApplicationModules.Workers
{
    public class EdsWorker : BaseWorker
    {
        public EdsWorker()
        {
            AppCode = ShortName = "EDS";
            FullName = "Symfonia 2.0 e-Dokumenty";
            ExeFileName = "Symfonia e-Dokumenty.exe";

            ProductLine = ModuleProductLineEnum.Podatki;
        }
    }
}

using Accountancies.BusinessServices.Enums;

namespace Accountancies.ApplicationServices.ApplicationModules.Workers
{
    /// <summary>
    /// Evnedor administration module, Administracja.exe, with AppCode and ShortName both "ADM".
    /// </summary>
    public class AdmWorker : BaseWorker
    {
        public AdmWorker()
        {
            AppCode = ShortName = "ADM";
            FullName = "Symfonia ERP Administracja";
            ExeFileName = "Administracja.exe";

            ProductLine = ModuleProductLineEnum.Evnedor;
        }
    }
}

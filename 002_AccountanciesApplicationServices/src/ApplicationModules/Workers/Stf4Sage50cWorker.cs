/*
 * Symfonia3-line module with AppCode ST50 and ShortName STF; Normalize would turn Sage50ST.exe
 * into sage50st.exe.
 */
using Accountancies.BusinessServices.Enums;

namespace Accountancies.ApplicationServices.ApplicationModules.Workers
{
    public class Stf4Sage50cWorker : BaseWorker
    {
        public Stf4Sage50cWorker()
        {
            AppCode = "ST50";
            ShortName = "STF";
            FullName = "Symfonia Środki Trwałe";
            ExeFileName = "Sage50ST.exe";

            ProductLine = ModuleProductLineEnum.Symfonia3;
        }
    }
}

namespace Accountancies.BusinessServices.Enums
{
    /// <summary>
    /// The product line a detectable module belongs to. All stands for every line (no tab
    /// selected). The numbers are stored with the configured modules.
    /// </summary>
    public enum ModuleProductLineEnum
    {
        All = 0,
        Podatki = 1,
        Evnedor = 2,
        Symfonia3 = 3,
        Kip = 4
    }
}

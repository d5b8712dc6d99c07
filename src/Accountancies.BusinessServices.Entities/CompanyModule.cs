namespace Accountancies.BusinessServices.Entities
{
    /// <summary>
    /// A module of a company, the item the company-module card index commands act on. The first
    /// commit reads none of its values.
    /// </summary>
    public class CompanyModule
    {
    }
}

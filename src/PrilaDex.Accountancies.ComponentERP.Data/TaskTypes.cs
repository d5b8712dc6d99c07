namespace PrilaDex.Accountancies.ComponentERP.Data
{
    /// <summary>
    /// The work an administration helper is asked to do.
    /// </summary>
    public enum TaskTypes
    {
        Initialize,
        Exit,
        ConvertCompanyDataBase,
        CreateAccAdminUser,
        CompanyResponse,
        JoinedCompanies
    }
}

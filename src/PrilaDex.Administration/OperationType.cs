namespace PrilaDex.Administration
{
    /// <summary>
    /// The ways of adding a company to the company list. The configuration of the wizard's start page
    /// (AddCompanyConfiguration) names the same four ways by its own names, which are the same values.
    /// </summary>
    public enum OperationType
    {
        CreateNewCompany,
        NewCompanyFromBackup,
        NewCompanyFromDataBase,
        DemoCompany,
        OperationByLicence = CreateNewCompany,
        CreateFromBackup = NewCompanyFromBackup,
        JoinCompany = NewCompanyFromDataBase,
        Demo = DemoCompany,
    }
}

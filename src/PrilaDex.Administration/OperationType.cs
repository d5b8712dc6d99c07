namespace PrilaDex.Administration
{
    /// <summary>
    /// The ways of adding a company to the company list.
    /// </summary>
    public enum OperationType
    {
        CreateNewCompany,
        NewCompanyFromBackup,
        NewCompanyFromDataBase,
        CreateFromBackup,
        DemoCompany,
        Demo,
        JoinCompany,
        OperationByLicence,
    }
}

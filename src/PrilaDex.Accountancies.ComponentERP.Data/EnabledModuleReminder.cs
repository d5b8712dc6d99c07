namespace PrilaDex.Accountancies.ComponentERP.Data
{
    /// <summary>
    /// A module enabled in a company, as a helper lists it with the company's data.
    /// </summary>
    public class EnabledModuleReminder
    {
    }
}

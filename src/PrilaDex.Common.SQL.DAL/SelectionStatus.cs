namespace PrilaDex.Common.SQL.DAL
{
    public static class SelectionStatus
    {
    }
}

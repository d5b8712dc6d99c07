/*
 * Kinds of change to data: add, delete or modify.
 */
namespace PrilaDex.Common.Business.Interfaces.Common
{
    public enum DataChangeType
    {
        Add, Delete, Modify
    }
}

/*
 * Validation checks on a year id and on storage, transfer-opposite and rate-difference accounts,
 * each answering true or false.
 */
namespace PrilaDex.FK.Api.CurrencyStorageModule.Services
{
    public interface IITGService
    {
        bool IsITGYearDataValid(short yearId);
        bool IsStorageAccountValid(string account);
        bool IsTransferOppositeAccountValid(string account);
        bool IsRateDifferenceAccountValid(string account);
    }
}

/*
 * Empty model with only a parameterless constructor and no members.
 */
namespace PrilaDex.FK.Api.CurrencyStorageModule.Model
{
    public class CommandModel
    {
        public CommandModel()
        {
              
        }
    }
}

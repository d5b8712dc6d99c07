/*
 * Flat LightDataRow counterpart of ReplaceDocumentPosition, holding the same two integers as plain
 * properties, with Props listing their names in the same order.
 */
namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    public class ReplaceDocumentPositionLight : Common.Metadata.API.Services.LightDataRow
    {
        public int NewPositionNumber { get; set; }

        public int MaxPositionNumber { get; set; }



        public static string[] Props => LocalProps;

        protected readonly static string[] LocalProps = new string[] {

                "NewPositionNumber",
                "MaxPositionNumber",
            };

    }
}

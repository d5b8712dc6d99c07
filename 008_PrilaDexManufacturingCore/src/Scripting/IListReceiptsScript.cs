/*
 * Receipts list script: load and close hooks taking the form as object.
 */
namespace PrilaDex.Manufacturing.Core.Scripting
{
    using PrilaDex.Common.Platform.Scripting.Base.Interfaces.Script;

    public interface IListReceiptsScript : IScript
	{
		void FormLoaded(object form);
		void FormClosed(object form);
	}
}

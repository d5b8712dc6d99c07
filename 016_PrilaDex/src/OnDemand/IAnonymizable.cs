/*
 * Declares a contract for objects that can be anonymized and report whether they are.
 */
namespace PrilaDex.OnDemand
{
	public interface IAnonymizable
	{
		void Anonymize();

		bool IsAnonymized();
	}
}

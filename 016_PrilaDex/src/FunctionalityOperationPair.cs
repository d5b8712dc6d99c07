/*
 * Pairs an ApplicationFuncionality with an operation shortcut string; both are given once to the
 * constructor and exposed only through get-only properties.
 */
namespace PrilaDex
{
	public class FunctionalityOperationPair
	{
		string operationShortcut;
		ApplicationFuncionality funcionality;

		public string OperationShortcut { get { return operationShortcut; } }
		public ApplicationFuncionality Funcionality { get { return funcionality; } }

		public FunctionalityOperationPair(ApplicationFuncionality funcionality, string operationShortcut)
		{
			this.operationShortcut = operationShortcut;
			this.funcionality = funcionality;
		}
	}
}

/*
 * Exceptions used to stop an operation: a service not initialized, a company data update halted
 * because a migration ran, and a user cancelling exit from the company.
 */
using System;

namespace PrilaDex
{
	public class ServiceNotInitializedException : Exception
	{
		public ServiceNotInitializedException(string serviceName)
		{
		}
	}

	public class MigrationUpgradeStoppedException : Exception
	{
		public MigrationUpgradeStoppedException()
			: base("Aktualizacja danych firmy przerwana z powodu wykonania migracji")
		{
		}
	}

	public class FirmCloseUserStoppedException : Exception
	{
		public FirmCloseUserStoppedException()
			: base("Rezygnacja z wyjścia z firmy")
		{
		}
	}
}

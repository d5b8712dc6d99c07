/*
 * A worker script has form hooks, callbacks for adding and removing a worker, and a settable
 * GetWorkers delegate.
 */
using PrilaDex.Common.Platform.Scripting.Base.Interfaces.Script;
using PrilaDex.Manufacturing.Core.Business;
using System;
using System.Collections.Generic;

namespace PrilaDex.Manufacturing.Core.Scripting
{
    public interface IWorkerScript : IScript
    {
        void FormLoaded(object form);
        void FormClosed(object form);
		void WorkerAdded(ProductionWorker worker);
		void WorkerRemoved(ProductionWorker worker);

		/// <summary>
		/// This is a delegate, not a list, so each call runs again and may return a fresh sequence.
		/// </summary>
		Func<IEnumerable<ProductionWorker>> GetWorkers { get; set; }
	}
}

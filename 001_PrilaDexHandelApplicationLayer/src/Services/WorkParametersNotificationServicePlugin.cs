/*
 * Turns changes to one work parameter, reported by the work parameters repository, into a
 * Recalculate data notification for sale documents, contractors and purchase documents. The
 * constructor subscribes to the repository. DataChanged is raised through a private delegate that
 * the explicit event accessors combine and remove.
 */
using System;
using System.Collections.Generic;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Metadata.API.Events;
using PrilaDex.Common.Metadata.API.Interfaces;
using PrilaDex.Common.Metadata.API.Services;

namespace PrilaDex.Handel.ApplicationLayer.Services
{
	public class WorkParametersNotificationServicePlugin : IDataNotificationsServicePlugin
	{
		/// <summary>
		/// Returns a new one-element array on each read.
		/// </summary>
		public static IList<string> DataNames => new[] { "WorkParameter" };

		public event DataNotificationHandler DataChanged
		{
			add { DataChangedHandlers += value; }
			remove { DataChangedHandlers -= value; }
		}

		private DataNotificationHandler DataChangedHandlers;

        private readonly PrilaDex.Handel.Interfaces.Repositories.WorkParameters.IWorkParametersRepository workParametersRepository;
        
		public WorkParametersNotificationServicePlugin(
			PrilaDex.Handel.Interfaces.Repositories.WorkParameters.IWorkParametersRepository workParametersRepository)
		{
			this.workParametersRepository = workParametersRepository;
            this.workParametersRepository.WorkParametersChanged += WorkParametersRepository_WorkParametersChanged;
		}

        private void WorkParametersRepository_WorkParametersChanged(int parameterId)
        {
            // Only parameter id 1246 raises a notification; every other id is ignored, and nothing
            // is raised when no handler is attached.
            if (parameterId.Equals(1246))
                DataChangedHandlers?.Invoke(new DataNotificationEventArgs()
                {
                    DataName = "WorkParameter",
                    RelatedDataName = "DataXPath",
                    RelatedData = new List<string> { "SaleDocument", "Contractor", "PurchaseDocument" },
                    ChangeType = DataChangeType.Recalculate
                });
        }
    }
}

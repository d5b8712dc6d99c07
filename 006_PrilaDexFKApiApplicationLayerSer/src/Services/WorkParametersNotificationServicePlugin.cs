/*
 * Turns repository work-parameter change events into data notifications. The constructor
 * subscribes to the repository's WorkParametersChanged event. The handler raises DataChanged only
 * for ContractorDataVerificationSource, reporting an Update of WorkParameter related to the
 * Contractor XPath. Dispose detaches the handler, so the repository stops calling this plugin;
 * until then the subscription stays live.
 */
using PrilaDex.Common.Metadata.API.Events;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.FK.Api.Interfaces.Repositories;
using System;
using System.Collections.Generic;




namespace PrilaDex.FK.Api.ApplicationLayer.Server.Services
{
	public class WorkParametersNotificationServicePlugin : IDataNotificationsServicePlugin, IDisposable
	{
		private readonly IWorkParametersRepository workParametersRepository;

		public event DataNotificationHandler DataChanged;

		public WorkParametersNotificationServicePlugin(IWorkParametersRepository workParametersRepository)
		{
			this.workParametersRepository = workParametersRepository;
			this.workParametersRepository.WorkParametersChanged += WorkParametersRepository_WorkParametersChanged;
		}

		/// <summary>
		/// Names the single data name this plugin reports. Each read builds a new array.
		/// </summary>
		public static IList<string> DataNames 
		{ 
			get
			{
				return new[]
				{
					"WorkParameter"
				};
			} 
		}

		private void WorkParametersRepository_WorkParametersChanged(object sender, WorkParametersChangedEventArgs eventArgs)
		{
			// Changes to any other parameter are dropped without a notification.
			if (eventArgs.ParameterName == "ContractorDataVerificationSource" )
			{
                // The null-conditional call skips raising the event when nobody is subscribed.
                DataChanged?.Invoke(new DataNotificationEventArgs() 
				{
					DataName = "WorkParameter",
					RelatedDataName = "DataXPath",
					RelatedData = new[] 
					{
						"Contractor"
            
                    },
					ChangeType = DataChangeType.Update
				});
            }
        }

        #region IDisposable Support

        private bool disposedValue = false; // Aby wykryć nadmiarowe wywołania.

        /// <summary>
        /// The flag makes repeated Dispose calls no-ops. The handler is removed only when disposing
        /// is true.
        /// </summary>
        protected virtual void Dispose(bool disposing)
		{
			if (!disposedValue)
			{
				if (disposing)
				{
					workParametersRepository.WorkParametersChanged -= WorkParametersRepository_WorkParametersChanged;
				}

				disposedValue = true;
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		#endregion
	}
}

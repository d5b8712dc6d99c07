/*
 * Runs one telemetry round under a write lock on a resource named after this class, returning
 * false when the lock cannot be taken. The round picks the highest-priority group of active tasks
 * sharing a track name, merges the key/value data collected for each task, sends it as one event
 * with timing and execution-count metrics, and then marks every task in the group as executed.
 */
using Prism.Logging;
using PrilaDex.Common.Interfaces;
using PrilaDex.Handel.Interfaces.DTO.Telemetry;
using PrilaDex.Handel.Interfaces.Repositories.Telemetry;
using PrilaDex.Handel.Interfaces.Services;
using PrilaDex.LockService.Interfaces;
using PrilaDex.LockService.Interfaces.DTO;
using PrilaDex.LockService.Interfaces.Enums;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace PrilaDex.Handel.ApplicationLayer.Services
{
	public class HMFTelemetryService : IHMFTelemetryService
	{
		private readonly ILockService _lockService;
		private readonly ITelemetryService _telemetryService;
		private readonly ITelemetryDataRepository _telemetryDataRepository;
		private readonly ITelemetryTasksRepository _telemetryTasksRepository;

		private const string ExecTimeName = "ExecTime";
		private const string ExecCountName = "ExecCount";
		private const string ErrorName = "Error";

		public HMFTelemetryService(
			ILockService lockService,
			ITelemetryService telemetryService,
			ITelemetryDataRepository telemetryDataRepository,
			ITelemetryTasksRepository telemetryTasksRepository)
		{
			_lockService = lockService;
			_telemetryService = telemetryService;
			_telemetryDataRepository = telemetryDataRepository;
			_telemetryTasksRepository = telemetryTasksRepository;
		}

		private void CollectAndSendTelemetryTasksData(IGrouping<string, TelemetryTask> telemetryTask)
		{
			var execDate = DateTime.Now;
			var stopWatch = Stopwatch.StartNew();
			var telemetryTaskKeyValue = new Dictionary<string, string>();

			try
			{
				foreach (var task in telemetryTask)
				{
					var data = _telemetryDataRepository.CollectTaskData(task);
					if (data?.Count > 0)
					{
						// Values under the same key are summed when both parse as double,
						// otherwise comma-joined, e.g. "2" and "3" give "5" while "a" and "b" give
						// "a,b".
						telemetryTaskKeyValue = telemetryTaskKeyValue.Concat(data).GroupBy(pair => pair.Key).ToDictionary(group => group.Key, group => 
						group.Select(g => g.Value).Aggregate((value, next) => double.TryParse(next, out var resultNext) && double.TryParse(value, out var result) ?
								(resultNext + result).ToString() : string.Join(",", value, next)));
					}
				}
			}
			catch(Exception ex)
			{
				// An exception stops the remaining tasks; what was merged so far is kept and the
				// message goes under the Error key, so an event is still sent.
				telemetryTaskKeyValue[ErrorName] = ex.Message;
			}
			// The event is sent only when some data or an error exists; ExecCount is the group's
			// highest ExecutionCount plus one, e.g. counts 2 and 4 give 5.
			if(telemetryTaskKeyValue.Any())
			{
				stopWatch.Stop();
				var telemetryTaskMetaData = new Dictionary<string, double>()
				{
					{ ExecTimeName, stopWatch.ElapsedMilliseconds },
					{ ExecCountName, telemetryTask.Max(x => x.ExecutionCount).Value + 1 }
				};

				_telemetryService.TrackEvent(telemetryTask.Key, telemetryTaskKeyValue, telemetryTaskMetaData);
			}

			// Runs whether or not an event was sent, stamping every task in the group with the
			// round's start time.
			_telemetryTasksRepository.Update(telemetryTask.Select(x => x.Id).ToList(), execDate);
		}

		private void CollectAndSendTelemetryTasksData()
		{
			var activeTelemetryTasks = _telemetryTasksRepository.GetActive();

			// GroupBy keeps the order of first appearance, so the first group is the track name of
			// the task with the shortest interval, then lowest count, and holds all active tasks
			// with that name.
			var firstPriorityTelemetryTask = activeTelemetryTasks
				.OrderBy(x => x.ExecutionIntervalDays)
				.ThenBy(x => x.ExecutionCount)
				.GroupBy(x => x.TelemetryTrackName)
				.FirstOrDefault();

			if (firstPriorityTelemetryTask != null)
			{
				CollectAndSendTelemetryTasksData(firstPriorityTelemetryTask);
			}
		}

		public bool CollectAndSendTelemetry()
		{
			var telemetryLock = new Lock() { ResourceId = nameof(HMFTelemetryService), LockMode = LockMode.Write };

			try
			{
				if (!_lockService.Lock(telemetryLock))
				{
					return false;
				}
				CollectAndSendTelemetryTasksData();
				return true;
			}
			finally
			{
				// Release is called even when Lock returned false.
				_lockService.Release(telemetryLock);
			}
		}
	}
}

/*
 * Declares telemetry task lookup by id, active or all, and one update writing a track date onto a
 * list of task ids.
 */
using PrilaDex.Handel.Interfaces.DTO.Telemetry;
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.Interfaces.Repositories.Telemetry
{
    public interface ITelemetryTasksRepository
    {
        TelemetryTask GetById(int id);

        IList<TelemetryTask> GetActive();

        IList<TelemetryTask> GetAll();

        void Update(IList<int> ids, DateTime trackDate);
    }
}

/*
 * Raises WorkParametersChanged, whose arguments give the name of the changed parameter.
 */
using System;

namespace PrilaDex.FK.Api.Interfaces.Repositories
{
    public interface IWorkParametersRepository
    {
        event EventHandler<WorkParametersChangedEventArgs> WorkParametersChanged;
    }
}

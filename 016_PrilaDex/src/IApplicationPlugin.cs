/*
 * Extends the application extension contract with a product line, a splash name, presentation
 * styling and the application versions the plugin is compatible with.
 */
using System.Collections.Generic;
using Symfonia.Common.Defs;
using PrilaDex.Tools;

namespace PrilaDex
{
    public interface IApplicationPlugin : IApplicationExtension
    {
        EConfigurationProductLine Line { get; }
        string SplashApplicationName { get; }
        IControlPresentation ControlPresentation { get; }

        IEnumerable<ApplicationVersion> ApplicationVersionsCompatibility { get; }
    }
}

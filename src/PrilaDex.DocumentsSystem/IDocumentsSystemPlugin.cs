using System;
using PrilaDex.Tools;
using Symfonia.Common.Defs;

namespace PrilaDex.DocumentsSystem
{
    /// <summary>
    /// Plugin systemu dokumentów (ładowany z DLL): identyfikator, nazwa, wersja, rozszerzenie aplikacji
    /// i operacje na zasobach bazy; bazą jest DocumentSystemPlugin.
    /// </summary>
    public interface IDocumentsSystemPlugin
    {
        Guid Identifier { get; }
        string Name { get; }
        PluginVersion CurrentVersion { get; }
        IApplicationExtension Extension { get; }
        IResult InstallResources();
        IResult UpgradeResources(PluginVersion installedVersion);
        IResult UpgradeResources(ApplicationVersion targetApplicationVersion, out bool final);
        IResult RegisterResources();
        IResult SetSubjectKinds();
        IResult UnregisterResources();
    }
}

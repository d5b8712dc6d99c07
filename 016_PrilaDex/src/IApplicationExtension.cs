using System;
using System.Collections.Generic;
using System.Drawing;

namespace PrilaDex
{
    /// <summary>
    /// Resources, modules, menus and parameters that an extension adds to the application.
    /// </summary>
    public interface IApplicationExtension
    {
        IDictionary<string, string> TextResources { get; }
        IDictionary<string, Image> ImageResource { get; }
        IList<IModuleToLoadSpecific> CommonModuleList { get; }
        IList<ILicenceableModuleToConnect> LicencingModuleList { get; }

        /// <summary>
        /// Lista zdefiniowanych menu rozszerzenia aplikacji.
        /// </summary>
        IList<IMenuDefinition> CustomMenuList { get; }

        /// <summary>
        /// Lista rozszerzeń pozycji menu.
        /// </summary>
        IList<IMenuItemToConnect> MenuItemList { get; }

        /// <summary>
        /// Lista obiektów w ustawieniach, gdzie prawa mają być rozłączone z widocznością.
        /// </summary>
        IList<INavigationElement> SettingsNavigationElements { get; }

        /// <summary>
        /// Lista definicji grup parametrów.
        /// </summary>
        IList<ParametersGroupDefinition> ParameterGroupDefinitions { get; }

        /// <summary>
        /// Lista definicji parametrów.
        /// Lista indywidualnych definicji parametrów, gdzie kluczem jest Indentyfikator grupy parametrów.
        /// </summary>
        IDictionary<Guid, IList<ParameterDefinition>> ParameterDefinitions { get; }
    }

    /// <summary>
    /// Navigation bar groups, extensions and menu positions that an extension adds.
    /// </summary>
    public interface IApplicationExtensionNavigation
    {
        /// <summary>
        /// Lista grup szybkiej nawigacji.
        /// </summary>
        IList<INavigationBarGroup> NavigationBarGroups { get; }

        /// <summary>
        /// Lista obiektów do rozszerzeń elementów szybkiej nawigacji.
        /// </summary>
        IList<INavigationBarExtensionElement> NavigationBarExtensionElements { get; }

        /// <summary>
        /// Lista pozycji głównego menu w szybkiej nawigacji.
        /// </summary>
        IList<IMainMenuPosition> MainMenuPositions { get; }

        /// <summary>
        /// Lista pozycji podmenu w szybkiej nawigacji.
        /// </summary>
        IList<ISubMenuPosition> SubMenuPositions { get; }
    }
}

/*
 * Holds the nine collections contributed by extensions and exposes them through named properties
 * for IApplicationExtension: text and image resources, common and licensed modules, menus, menu
 * items, settings navigation elements, parameter groups, and parameter definitions keyed by Guid.
 * The NineElementContainer base keeps the constructor arguments as positional slots Param1 to
 * Param9. Each property only returns one slot, so position alone links a slot to its meaning.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using PrilaDex.DocumentsRepository;
using PrilaDex.DocumentsSystem;

namespace PrilaDex.DocumentsSystem.Services.Plugins
{
	/// <summary>
	/// Obiekt zawieraj¹cy informacje ze wszystkich rozszerzeñ.
	/// </summary>
	internal sealed class DocumentsSystemExtension :
		NineElementContainer<IDictionary<string, string>, IDictionary<string, Image>,
		IList<IModuleToLoadSpecific>, IList<ILicenceableModuleToConnect>,
		IList<IMenuDefinition>, IList<IMenuItemToConnect>, IList<INavigationElement>,
		IList<ParametersGroupDefinition>, IDictionary<Guid, IList<ParameterDefinition>>>,
		IApplicationExtension
	{
		/// <summary>
		/// The base generic arguments give every slot a different type, so an argument passed in
		/// the wrong position fails to compile instead of filling the wrong slot.
		/// </summary>
		internal DocumentsSystemExtension(
			IDictionary<string, string> textResources,
			IDictionary<string, Image> imageResources,
			IList<IModuleToLoadSpecific> modules, IList<ILicenceableModuleToConnect> licences,
			IList<IMenuDefinition> menus, IList<IMenuItemToConnect> menuItems, IList<INavigationElement> navigation,
			IList<ParametersGroupDefinition> parGroups, IDictionary<Guid, IList<ParameterDefinition>> ParDefs)
			: base(textResources, imageResources,
			modules, licences,
			menus, menuItems, navigation,
			parGroups, ParDefs)
		{ }

		/// <summary>
		/// Adding or moving a slot means changing the base type arguments, this constructor and
		/// these getters together.
		/// </summary>
		public IDictionary<string, string> TextResources
		{
			get { return Param1; }
		}
		public IDictionary<string, Image> ImageResource
		{
			get { return Param2; }
		}
		public IList<IModuleToLoadSpecific> CommonModuleList
		{
			get { return Param3; }
		}
		public IList<ILicenceableModuleToConnect> LicencingModuleList
		{
			get { return Param4; }
		}
		public IList<IMenuDefinition> CustomMenuList
		{
			get { return Param5; }
		}
		public IList<IMenuItemToConnect> MenuItemList
		{
			get { return Param6; }
		}
		public IList<INavigationElement> SettingsNavigationElements
		{
			get { return Param7; }
		}
		public IList<ParametersGroupDefinition> ParameterGroupDefinitions
		{
			get { return Param8; }
		}
		public IDictionary<Guid, IList<ParameterDefinition>> ParameterDefinitions
		{
			get { return Param9; }
		}
	}
}

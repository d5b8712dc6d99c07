using System;
using System.Collections.Generic;
using System.Windows.Input;
using Microsoft.Practices.Unity;
using PrilaDex.App.Interfaces.Commands;
using PrilaDex.Common.Controls.Commands;
using PrilaDex.Common.Interfaces.CardIndex;
using Unity;
using IUnityContainer = Microsoft.Practices.Unity.IUnityContainer;

namespace PrilaDex.Common.Controls.Helpers
{
    /// <summary>
    /// Registers the toolbar and context-menu commands of a card index of T items: each one a named
    /// ICommandPlugin&lt;T&gt; (the name is its header), all collected through IEnumerable&lt;ICommandPlugin&lt;T&gt;&gt;.
    /// </summary>
    public static class CommandPluginsRegistrationExtensions
    {
        /// <summary>
        /// A command button with its header and image; isVisible decides the toolbar, isVisibleInContextMenu
        /// the context menu (both visible when not given); the gestures run the command too.
        /// </summary>
        public static IUnityContainer RegisterCommandPlugin<T>(this IUnityContainer container, string headerInfo,
            string imageSourceName, ICommand command, Func<bool> isVisible = null, Func<bool> isVisibleInContextMenu = null,
            params InputGesture[] inputGestures)
        {
            return Register<T>(container, headerInfo, headerInfo, imageSourceName, command, isVisible, isVisibleInContextMenu, inputGestures);
        }

        /// <summary>
        /// A separator ("-" header) registered under its own name, so that several separators can stand in one card index.
        /// </summary>
        public static IUnityContainer RegisterCommandPluginSeparator<T>(this IUnityContainer container, string name,
            string headerInfo, string imageSourceName, ICommand command, Func<bool> isVisible, Func<bool> isVisibleInContextMenu)
        {
            return Register<T>(container, name, headerInfo, imageSourceName, command, isVisible, isVisibleInContextMenu, new InputGesture[0]);
        }

        /// <summary>
        /// A menu button: executing it opens its menu, whose items are the operations that the modules
        /// give the named card index (ICardIndexMenuOperationsRegister.MenuOperationsNeeded) under the
        /// menu's name ("Operacje~/!Kopiuj ofertę" is in menu "Operacje"); they are asked for when the
        /// card index builds its commands, after every module has added its handler.
        /// </summary>
        public static IUnityContainer RegisterCommandPluginWithMenu<T>(this IUnityContainer container, string headerInfo,
            string imageSourceName, string cardIndexName, string menuName)
        {
            container.Inner.RegisterFactory<ICommandPlugin<T>>(headerInfo, c =>
            {
                var menu = new CardIndexContextMenu();
                foreach (var operation in c.Resolve<ICardIndexMenuOperationsRegister>().GetMenuOperations(cardIndexName, null))
                {
                    if (operation.Path != null && operation.Path.StartsWith(menuName + "~/!", StringComparison.Ordinal))
                        menu.MenuOperations.Add(operation);
                }

                CommandWrapperPluginValueSource showMenu = null;
                showMenu = new CommandWrapperPluginValueSource(parameter => showMenu.ShowMenu = true);
                return new CardIndexCommandWrapperPluginWithMenu<T>(showMenu, () => true, () => false, menu)
                {
                    HeaderInfo = headerInfo,
                    ImageSourceName = imageSourceName
                };
            });

            if (!container.IsRegistered<IEnumerable<ICommandPlugin<T>>>())
                container.RegisterType<IEnumerable<ICommandPlugin<T>>, ICommandPlugin<T>[]>();

            return container;
        }

        private static IUnityContainer Register<T>(IUnityContainer container, string name, string headerInfo, string imageSourceName,
            ICommand command, Func<bool> isVisible, Func<bool> isVisibleInContextMenu, InputGesture[] inputGestures)
        {
            container.RegisterType<ICommandPlugin<T>, CardIndexCommandWrapperPlugin<T>>(name,
                new InjectionConstructor(command, isVisible ?? (() => true), isVisibleInContextMenu ?? (() => true),
                    inputGestures ?? new InputGesture[0]),
                new InjectionProperty("HeaderInfo", headerInfo),
                new InjectionProperty("ImageSourceName", imageSourceName));

            // Unity gives every named registration only through an array mapping.
            if (!container.IsRegistered<IEnumerable<ICommandPlugin<T>>>())
                container.RegisterType<IEnumerable<ICommandPlugin<T>>, ICommandPlugin<T>[]>();

            return container;
        }
    }
}

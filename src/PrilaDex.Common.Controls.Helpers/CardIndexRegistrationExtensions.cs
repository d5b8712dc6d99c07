using System;
using System.Collections.Generic;
using Microsoft.Practices.Unity;
using PrilaDex.Common.Application.ViewModels.SideBars;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Interfaces.CardIndex;
using Unity;
using IUnityContainer = Microsoft.Practices.Unity.IUnityContainer;

namespace PrilaDex.Common.Controls.Helpers
{
    /// <summary>
    /// Registers what a card index of TDto rows is built from: its source, its kinds side bar and the
    /// settings of its tag column.
    /// </summary>
    public static class CardIndexRegistrationExtensions
    {
        /// <summary>The card index's source (a new one for each card index).</summary>
        public static IUnityContainer RegisterTypeWithOurPolicy<TFrom, TTo>(this IUnityContainer container) where TTo : TFrom
        {
            return container.RegisterType<TFrom, TTo>();
        }

        /// <summary>
        /// The kinds side bar over the kinds of type TKind (from ICardIndexKindRepository&lt;TKind&gt;), with the
        /// module's checks and kind views, registered under the name given.
        /// </summary>
        public static IUnityContainer RegisterKindsSideBar<TDto, TKind>(this IUnityContainer container, Func<bool> checkCanSaveKinds,
            Action openNewKindView, Action<int> openEditKindView, Func<bool> checkCanSetKinds, string name)
            where TKind : ICartIndexKind
        {
            container.Inner.RegisterFactory<SideBarKindsViewModel<TKind>>(name, c => new SideBarKindsViewModel<TKind>(
                c.Resolve<ICardIndexKindRepository<TKind>>(), checkCanSaveKinds, openNewKindView, openEditKindView, checkCanSetKinds));
            return container;
        }

        /// <summary>
        /// The saved filters side bar of the card index of TDto rows, registered under the name of TDto: its filters
        /// are the card index's saved filters (one list per card index type), and a drag in it saves their order there.
        /// </summary>
        public static IUnityContainer RegisterFiltersSideBar<TDto>(this IUnityContainer container)
        {
            container.RegisterType<CardIndexFilters<TDto>>(new ContainerControlledLifetimeManager());
            container.Inner.RegisterFactory<SideBarFiltersViewModel>(typeof(TDto).Name, c =>
            {
                var filters = c.Resolve<CardIndexFilters<TDto>>();
                return new SideBarFiltersViewModel(filters.Filters, filters.SaveOrder);
            });
            return container;
        }

        /// <summary>
        /// The tag column of the card index: the grid column whose cell template is columnTemplateName
        /// chooses among the tags of ICardIndexTagRepository&lt;T&gt;, which is also the card index's tag provider.
        /// </summary>
        public static IUnityContainer RegisterQuickTagChooser<T>(this IUnityContainer container, string name, string columnTemplateName)
        {
            container.Inner.RegisterFactory<ICardIndexTagProvider<T>>(c => c.Resolve<ICardIndexTagRepository<T>>());
            container.RegisterType<IColumnSettingsPlugin<T>, TagColumnSettingsPlugin<T>>(name,
                new InjectionProperty("RegisteredName", columnTemplateName));

            // Unity gives every named registration only through an array mapping.
            if (!container.IsRegistered<IEnumerable<IColumnSettingsPlugin<T>>>())
                container.RegisterType<IEnumerable<IColumnSettingsPlugin<T>>, IColumnSettingsPlugin<T>[]>();

            return container;
        }
    }
}

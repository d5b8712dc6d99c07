/*
 * Keeps a queue of prebuilt views of type T resolved from the Unity container, so Acquire can hand
 * out a ready instance. The queue is filled asynchronously at dispatcher idle priority and is
 * cleared or preallocated by company state notifications. Acquired views are not tracked, so
 * Contains sees only idle views that are still queued.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Prism.Events;
using PrilaDex.App.Interfaces.Events;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Metadata.API.Interfaces;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.ApplicationLayer.Interfaces;
using Unity;
using Unity.Resolution;
using ThreadOption = Prism.Events.ThreadOption;

namespace PrilaDex.Handel.ApplicationLayer.Services
{
    public abstract class ViewPool<T> : IObjectPool<T> where T : class
    {
        ///<inheritdoc cref="IObjectPool{T}.MinOfInstances" />
        public ushort AmountOfInstancesToPreallocate { get; set; } = 1;

        ///<inheritdoc cref="IObjectPool{T}.MaxOfInstances" />
        public ushort MaxOfInstances { get; set; } = 1;

        ///<inheritdoc cref="IObjectPool{T}.MinOfInstances" />
        public ushort MinOfInstances { get; set; } = 1;

        private readonly IUnityContainer container;

        private readonly Queue<T> availableViews;

        ///<inheritdoc />
        public event Action<T> InstanceAcquired;

        protected ViewPool(IEventAggregator aggregator, IUnityContainer container, IRuntimeContext runtimeContext)
        {
            // In OLE automation mode no notification is subscribed, so company events never
            // preallocate or clear the pool, and it fills only through Acquire.
            if (!runtimeContext.IsOleAutomationMode)
            {
                notification = new CompanyStateChangeNotification(aggregator);
                notification.Subscribe(OnCompanyStateChange, ThreadOption.BackgroundThread); // ponieważ darmowa pamięć jest reklamowana dopiero po kończeniu tego eventa
            }
            this.container = container;
            availableViews = new Queue<T>();
        }

        private void OnCompanyStateChange(CompanyStateChange status)
        {
            switch (status)
            {
                case CompanyStateChange.PreClose:
                    // PreClose and BeforeFreeingMemory both drop every queued view; views already
                    // acquired are unaffected.
                    availableViews.Clear();
                    break;

                case CompanyStateChange.PostOpenCompany:
                    // Preallocation after a company opens happens only when the UseWpfFormCache
                    // setting is true.
                    if (UseWpfFormCache)
                    {
                        AllocateView(AmountOfInstancesToPreallocate);
                    }
                    break;

                case CompanyStateChange.BeforeFreeingMemory:
                    availableViews.Clear();
                    break;
            }
        }

        ///<inheritdoc />
        public T Acquire()
        {
            // An empty queue falls back to resolving a fresh instance synchronously.
            T instance = availableViews.Count > 0
                    ? availableViews.Dequeue()
                    : container.Resolve<T>();

            // Refill adds one view per call and happens later. With MinOfInstances 1 and one
            // queued view, the dequeue leaves 0, so one creation is scheduled; an Acquire before
            // idle still builds its own view. This check ignores UseWpfFormCache.
            if (MinOfInstances > availableViews.Count)
            {
                AllocateView(1);
            }
            OnInstanceAcquired(instance);
            return instance;
        }

        ///<inheritdoc />
        public bool Contains(T view)
        {
            return availableViews.Contains(view);
        }

        protected virtual void OnInstanceAcquired(T view)
        {
            InstanceAcquired?.Invoke(view);
        }

        private void AllocateView(ushort count)
        {
            for (int i = 0; i < count; i++)
            {
                // Views are built later on the WPF dispatcher at ApplicationIdle priority, so this
                // requires Application.Current and returns before any view exists.
                Application.Current.Dispatcher.BeginInvoke(
                    System.Windows.Threading.DispatcherPriority.ApplicationIdle, new Action(CreateView));
            }
        }

        private void CreateView()
        {
            var instance = container.Resolve<T>();
            availableViews.Enqueue(instance);
        }

        private CompanyStateChangeNotification notification;
        private bool UseWpfFormCache
        {
            // Resolved on every read; a missing or null setting means false.
            get => container.Resolve<IAppSettingsProvider>().Get<bool?>("UseWpfFormCache") ?? false;
        }
    }
}

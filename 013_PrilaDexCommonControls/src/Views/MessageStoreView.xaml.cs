/*
 * Shows the message store's list in a grid and keeps the grid's column layout per user. Changes to
 * the list refresh the grid. When the grid reports new column descriptions, the saved layout is
 * restored, and when the host window closes, the layout is saved. Both steps use one user-level
 * settings entry keyed by the runtime type name.
 */
using PrilaDex.Common.ApplicationLayer.ViewModels;
using PrilaDex.Common.Globalization;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Interfaces.Enums;
using System;
using System.Collections.Specialized;
using System.IO;
using System.Windows;
using System.Windows.Controls;

namespace PrilaDex.Common.Controls.Views
{
    /// <summary>
    /// Interaction logic for MessageStoreView.xaml
    /// </summary>
    public partial class MessageStoreView : UserControl, ICustomZoomAreas
    {
        private MessageStoreViewModel viewModel;
        private readonly IMessageStore messageStore;
        private ISettingsService settingsService;

        public MessageStoreView(MessageStoreViewModel viewModel, IMessageStore messageStore, ISettingsService settingsService)
        {
            InitializeComponent();
            this.viewModel = viewModel;
            this.messageStore = messageStore;
            // Any change to the store's list, including a reset, triggers a full grid refresh.
            this.messageStore.MessagesList.CollectionChanged += this.MessagesList_CollectionChanged;
            this.settingsService = settingsService;

            this.Loaded += MessageStoreControl_Loaded;
            this.MessagesListGrid.ColumnsDescriptionsUpdated += MessagesListGrid_ColumnsDescriptionsUpdated;
        }

        private void MessagesListGrid_ColumnsDescriptionsUpdated()
        {
            RestoreGridLayout();
        }

        private void MessageStoreControl_Loaded(object sender, RoutedEventArgs e)
        {
            Window.GetWindow(this).Closed += new EventHandler(parentWindow_Closed);
            // The view model becomes the data context only once the control is loaded, so XAML
            // bindings resolve at that point rather than during construction.
            this.DataContext = this.viewModel;
        }

        void parentWindow_Closed(object sender, EventArgs e)
        {
            SaveGridLayout();
        }

        private void MessagesList_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            MessagesListGrid.Refresh();
        }

        public string GetHeaderInfo()
        {
            return viewModel.HeaderInfo;
        }

        private void SaveGridLayout()
        {
            using (var stream = new MemoryStream())
            {
                this.MessagesListGrid.SaveLayoutToStream(stream);
                this.settingsService.SaveSettings(SettingsLevel.User, this.GetType().Name, stream);
            }
        }

        private void RestoreGridLayout()
        {
            // With no saved entry, for example on a user's first run, the grid keeps its default
            // layout.
            if (this.settingsService.IsExist(SettingsLevel.User, this.GetType().Name))
            {
                MemoryStream stream = null;

                this.settingsService.ReadSettings(SettingsLevel.User, this.GetType().Name, out stream);

                // A null stream from the settings service also leaves the default layout; a stream
                // that was read is closed after the layout is applied.
                if (stream != null)
                {
                    this.MessagesListGrid.RestoreLayoutFromStream(stream);
                    stream.Close();
                }
            }
        }
    }
}

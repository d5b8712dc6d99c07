using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using PrilaDex.App.Interfaces.DynamicDataAccess;
using PrilaDex.Common.Controls.Converters;
using DevExpress.Xpf.Core.ServerMode;
using DevExpress.Xpf.Grid;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using DevExpress.Data.Filtering;
using System.Collections.Generic;
using System.Linq;

namespace PrilaDex.Common.Controls
{

    public class DynamicGridControl : UserControl, System.Windows.Markup.IComponentConnector
    {

        internal DynamicGridControl userControl;
        internal EntityInstantFeedbackDataSource DynamicInfoSource;
        internal GridControl DynamicGrid;

        #region Constructors

        public DynamicGridControl()
        {
            this.InitializeComponent();
            this.DynamicInfoSource.GetQueryable += this.GetQueryableEventHandler;
        }

        #endregion

        #region Public Properties

        #region KeyExpression

        public string KeyExpression { get; set; }

        private void GetQueryableEventHandler(object sender, GetQueryableEventArgs e)
        {
            if (this.KeyExpression != string.Empty)
            {
                e.KeyExpression = this.KeyExpression;
            }
        }

        #endregion

        #region QueryableSource

        public static readonly DependencyProperty QueryableSourceProperty = DependencyProperty.Register("QueryableSource", typeof(IQueryable), typeof(DynamicGridControl));

        public IQueryable QueryableSource
        {
            get
            {
                return (IQueryable)GetValue(QueryableSourceProperty);
            }
            set
            {
                SetValue(QueryableSourceProperty, value);
            }
        }

        #endregion

        #region FilterCriteria

        public static readonly DependencyProperty FilterCriteriaProperty = DependencyProperty.Register("FilterCriteria", typeof(CriteriaOperator), typeof(DynamicGridControl));

        public CriteriaOperator FilterCriteria
        {
            get
            {
                return (CriteriaOperator)GetValue(FilterCriteriaProperty);
            }
            set
            {
                SetValue(FilterCriteriaProperty, value);
            }
        }

        #endregion

        #region ColumnsDescription

        public static readonly DependencyProperty ColumnDescriptionsProperty = DependencyProperty.Register("ColumnDescriptions", typeof(IEnumerable<IColumnDynamicPropertyData>), typeof(DynamicGridControl),
            new UIPropertyMetadata(new ObservableCollection<IColumnDynamicPropertyData>(), OnColumnDescriptionsPropertyChanged));

        public IEnumerable<IColumnDynamicPropertyData> ColumnDescriptions
        {
            get
            {
                return (IEnumerable<IColumnDynamicPropertyData>)GetValue(ColumnDescriptionsProperty);
            }
            set
            {
                SetValue(ColumnDescriptionsProperty, value);
            }
        }

        private static void OnColumnDescriptionsPropertyChanged(DependencyObject d, System.Windows.DependencyPropertyChangedEventArgs e)
        {

            DynamicGridControl ctl = d as DynamicGridControl;

            if (ctl != null)
            {
                INotifyCollectionChanged oldItemsSource = e.OldValue as INotifyCollectionChanged;
                INotifyCollectionChanged newItemsSource = e.NewValue as INotifyCollectionChanged;

                if (oldItemsSource != null)
                {
                    oldItemsSource.CollectionChanged -= ctl.ColumnsCollectionChanged;
                }
                if (newItemsSource != null)
                {
                    newItemsSource.CollectionChanged += ctl.ColumnsCollectionChanged;
                }

                ctl.UpdateColumnDescriptions();
            }

        }

        public void ColumnsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            this.UpdateColumnDescriptions();
        }

        private void UpdateColumnDescriptions()
        {

            if (this.ColumnDescriptions != null)
            {

                this.ClearColumnDescription();

                foreach (var column in this.ColumnDescriptions)
                {
                    this.AddColumnDescription(column);
                }

            }

        }

        #endregion

        #endregion

        #region Public Methods

        public void ClearColumnDescription()
        {
            while (this.DynamicGrid.Columns.Count > 0)
            {
                this.DynamicGrid.Columns.RemoveAt(0);
            }
        }

        public void AddColumnDescription(IColumnDynamicPropertyData columnDescription)
        {

            GridColumn gridColumn = new GridColumn()
            {
                FieldName = columnDescription.FieldName,
                Visible = columnDescription.IsVisible
            };

            if (columnDescription.HeaderConverter != null)
            {

                Binding headerBinding = new Binding()
                {
                    Mode = BindingMode.OneWay,
                    IsAsync = true,                   
                    Converter = columnDescription.HeaderConverter,
                    Source = columnDescription.HeaderText
                };

                FrameworkElementFactory headerFactory = new FrameworkElementFactory(typeof(ContentControl));
                headerFactory.SetValue(ContentControl.ContentProperty, headerBinding);

                DataTemplate headerTemplate = new DataTemplate(typeof(DependencyObject));
                headerTemplate.VisualTree = headerFactory;

                gridColumn.HeaderTemplate = headerTemplate;

            }
            else
            {
                gridColumn.Header = columnDescription.HeaderText;
            }

            if (columnDescription.ContentConverter != null)
            {

                Binding contentBinding = new Binding("RowData.Row")
                {
                    Mode = BindingMode.OneWay,
                    IsAsync = true,
                    Converter = new DynamicRowDataToPropertyConverter() { InnerConverter = columnDescription.ContentConverter },
                    ConverterParameter = columnDescription.FieldName
                };

                FrameworkElementFactory contentFactory = new FrameworkElementFactory(typeof(ContentControl));
                contentFactory.SetValue(ContentControl.ContentProperty, contentBinding);

                DataTemplate contentTemplate = new DataTemplate(typeof(DependencyObject));
                contentTemplate.VisualTree = contentFactory;

                gridColumn.CellTemplate = contentTemplate;

            }
            else
            {
                gridColumn.FieldName = columnDescription.FieldName;
            }

            this.DynamicGrid.Columns.Add(gridColumn);

        }

        #endregion

        // Private variables
        private bool _contentLoaded;

        /// <summary>
        /// InitializeComponent
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent()
        {
#pragma warning disable 1591
            if (_contentLoaded)
            {
                return;
            }
            _contentLoaded = true;

            System.Uri resourceLocater = new System.Uri("/PrilaDex.Common.Controls;component/dynamicgridcontrol.xaml", System.UriKind.Relative);

            System.Windows.Application.LoadComponent(this, resourceLocater);

#pragma warning restore 1591
        }

        /// <summary>
        /// Connect
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target)
        {
            switch (connectionId)
            {
                case 1:
                    this.userControl = ((PrilaDex.Common.Controls.DynamicGridControl)(target));
                    return;
                case 2:
                    this.DynamicInfoSource = ((DevExpress.Xpf.Core.ServerMode.EntityInstantFeedbackDataSource)(target));
                    return;
                case 3:
                    this.DynamicGrid = ((DevExpress.Xpf.Grid.GridControl)(target));
                    return;
            }

            _contentLoaded = true;
        }
    }
}

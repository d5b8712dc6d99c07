// Stand-in for DevExpress.XtraCharts: a chart control that keeps its series and points (or binds them from
// its DataSource) and paints them as plain bars with a legend and title.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraCharts
{
    public enum ViewType { Bar, Line, Spline, Point, Pie, Area, StackedBar }
    public enum SortingMode { None, Ascending, Descending }
    public enum ScaleType { Auto, Qualitative, Numerical, DateTime }
    public enum DashStyle { Empty, Solid, Dash, Dot, DashDot, DashDotDot }

    public class SeriesPoint
    {
        public SeriesPoint(object argument, params object[] values) { Argument = argument; Values = values.Select(v => v is double d ? d : Convert.ToDouble(v ?? 0)).ToArray(); }
        public SeriesPoint(object argument, double value) { Argument = argument; Values = new[] { value }; }
        public object Argument { get; }
        public double[] Values { get; }
        public object Tag { get; set; }
        public Color Color { get; set; }
    }

    public class SeriesPointCollection : Collection<SeriesPoint>
    {
        internal Action Changed;
        public void AddRange(SeriesPoint[] points) { foreach (var p in points) Add(p); }
        protected override void InsertItem(int index, SeriesPoint item) { base.InsertItem(index, item); Changed?.Invoke(); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); Changed?.Invoke(); }
        protected override void ClearItems() { base.ClearItems(); Changed?.Invoke(); }
    }

    public class SeriesViewBase
    {
        public bool ColorEach { get; set; }
        public Color Color { get; set; }
    }
    public class PointSeriesView : SeriesViewBase
    {
    }
    public class LineSeriesView : PointSeriesView
    {
        public MarkerOptions LineMarkerOptions { get; } = new MarkerOptions();
        public IndicatorCollection Indicators { get; } = new IndicatorCollection();
    }
    public class SplineSeriesView : LineSeriesView { }
    public class MarkerOptions
    {
        public int Size { get; set; }
    }

    public class Indicator
    {
        public string Name { get; set; }
        public Color Color { get; set; }
        public bool Visible { get; set; } = true;
    }
    public class RegressionLine : Indicator
    {
        public RegressionLine() { }
        public RegressionLine(ValueLevel valueLevel) { ValueLevel = valueLevel; }
        public ValueLevel ValueLevel { get; set; }
        public LineStyle LineStyle { get; } = new LineStyle();
    }
    public enum ValueLevel { Value, Value_1, Value_2 }
    public class LineStyle
    {
        public DashStyle DashStyle { get; set; }
        public int Thickness { get; set; } = 1;
    }
    public class IndicatorCollection : Collection<Indicator>
    {
        public void AddRange(Indicator[] items) { foreach (var i in items) Add(i); }
    }

    public class SeriesLabelBase
    {
        public bool Visible { get; set; }
    }
    public class PointSeriesLabel : SeriesLabelBase
    {
        public int Angle { get; set; }
    }

    /// <summary>One series: its points, or the points read from the chart's data source by its data members.</summary>
    public class Series
    {
        public Series() { Points.Changed = () => Chart?.Invalidate(); }
        public Series(string name, ViewType viewType) : this() { Name = name; ViewType = viewType; }
        public string Name { get; set; }
        public ViewType ViewType { get; set; }
        public SeriesViewBase View { get; set; }
        public SeriesLabelBase Label { get; set; }
        public SeriesPointCollection Points { get; } = new SeriesPointCollection();
        public string ArgumentDataMember { get; set; }
        public List<string> ValueDataMembers { get; } = new List<string>();
        public string ValueDataMembersSerializable { get => string.Join(";", ValueDataMembers); set { ValueDataMembers.Clear(); ValueDataMembers.AddRange((value ?? "").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)); } }
        public object DataSource { get; set; }
        public ScaleType ArgumentScaleType { get; set; }
        public SortingMode SeriesPointsSorting { get; set; }
        public DefaultBoolean LabelsVisibility { get; set; }
        public bool Visible { get; set; } = true;
        public bool ShowInLegend { get; set; } = true;
        public object Tag { get; set; }
        internal ChartControl Chart;

        internal IEnumerable<SeriesPoint> ShownPoints()
        {
            var pts = Points.ToList();
            var ds = DataSource ?? Chart?.DataSource;
            if (pts.Count == 0 && ds != null && !string.IsNullOrEmpty(ArgumentDataMember) && ListBindingHelper.GetList(ds) is IEnumerable rows)
                foreach (var r in rows)
                    pts.Add(new SeriesPoint(DevExpress.XtraEditors.Repository.RepositoryItemLookUpEditBase.Field(r, ArgumentDataMember),
                        ValueDataMembers.Select(m => DevExpress.XtraEditors.Repository.RepositoryItemLookUpEditBase.Field(r, m)).ToArray()));
            if (SeriesPointsSorting == SortingMode.Ascending) pts = pts.OrderBy(p => p.Argument as IComparable).ToList();
            if (SeriesPointsSorting == SortingMode.Descending) pts = pts.OrderByDescending(p => p.Argument as IComparable).ToList();
            return pts;
        }
    }

    public class SeriesCollection : Collection<Series>
    {
        readonly ChartControl chart;
        public SeriesCollection(ChartControl chart) { this.chart = chart; }
        public Series this[string name] => this.FirstOrDefault(s => s.Name == name);
        public void AddRange(Series[] series) { foreach (var s in series) Add(s); }
        protected override void InsertItem(int index, Series item) { item.Chart = chart; base.InsertItem(index, item); chart.Invalidate(); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); chart.Invalidate(); }
        protected override void ClearItems() { base.ClearItems(); chart.Invalidate(); }
        int updates;
        /// <summary>Holds back repainting while the series are filled; EndUpdate repaints once.</summary>
        public void BeginUpdate() => updates++;
        public void EndUpdate() { if (updates > 0) updates--; if (updates == 0) chart.Invalidate(); }
    }

    public class ChartTitle
    {
        public string Text { get; set; }
        public Font Font { get; set; }
        public bool Visible { get; set; } = true;
    }
    public class ChartTitleCollection : Collection<ChartTitle>
    {
        public void AddRange(ChartTitle[] titles) { foreach (var t in titles) Add(t); }
    }

    public class Legend
    {
        public string Name { get; set; }
        public DefaultBoolean Visibility { get; set; }
    }

    public class AxisLabel
    {
        public int Angle { get; set; }
        public DefaultBoolean EnableAntialiasing { get; set; }
    }
    public class AutoScaleBreaks
    {
        public int MaxCount { get; set; }
        public bool Enabled { get; set; }
    }
    public class Axis
    {
        public AxisLabel Label { get; } = new AxisLabel();
        public AutoScaleBreaks AutoScaleBreaks { get; } = new AutoScaleBreaks();
        public string VisibleInPanesSerializable { get; set; }
        public bool Visible { get; set; } = true;
    }
    public class ScrollBarOptions
    {
        public bool XAxisScrollBarVisible { get; set; }
        public bool YAxisScrollBarVisible { get; set; }
    }
    public class XYDiagramPane
    {
        public ScrollBarOptions ScrollBarOptions { get; } = new ScrollBarOptions();
    }
    public class Diagram { }
    public class XYDiagram : Diagram
    {
        public Axis AxisX { get; } = new Axis();
        public Axis AxisY { get; } = new Axis();
        public XYDiagramPane DefaultPane { get; } = new XYDiagramPane();
    }

    public class SeriesTemplate
    {
        public SeriesViewBase View { get; set; }
        public SeriesLabelBase Label { get; set; }
        public string ArgumentDataMember { get; set; }
        /// <summary>The data member that gives the value of each point of the series made from the data source.</summary>
        public string ValueDataMembersSerializable { get; set; }
    }

    /// <summary>The chart: paints the points of its series as bars, side by side, with titles and a legend.</summary>
    public class ChartControl : Control, System.ComponentModel.ISupportInitialize
    {
        /// <summary>
        /// Bars take these six fixed colors by series position, whatever PaletteName, View.Color or
        /// ColorEach say; in DevExpress the named palette and the series view decide the colors.
        /// </summary>
        static readonly Color[] palette = { Color.SteelBlue, Color.DarkOrange, Color.SeaGreen, Color.IndianRed, Color.MediumPurple, Color.Goldenrod };
        public ChartControl() { Series = new SeriesCollection(this); DoubleBuffered = true; BackColor = Color.White; }
        public SeriesCollection Series { get; }
        public Series[] SeriesSerializable { get => Series.ToArray(); set { Series.Clear(); foreach (var s in value) Series.Add(s); } }
        public ChartTitleCollection Titles { get; } = new ChartTitleCollection();
        /// <summary>
        /// Legend.Visibility is not read. OnPaint draws an entry for each painted series even when
        /// Visibility is DefaultBoolean.False or Series.ShowInLegend is false, both of which hide
        /// it in DevExpress.
        /// </summary>
        public Legend Legend { get; } = new Legend();
        public Diagram Diagram { get; set; } = new XYDiagram();
        public SeriesTemplate SeriesTemplate { get; } = new SeriesTemplate();
        public object DataSource { get; set; }
        public string PaletteName { get; set; }
        public string AppearanceNameSerializable { get; set; }
        /// <summary>
        /// BeginInit is empty in this stub, so nothing is held back between it and EndInit, which
        /// only repaints.
        /// </summary>
        public void BeginInit() { }
        public void EndInit() => Invalidate();
        public void RefreshData() => Invalidate();
        /// <summary>
        /// Does nothing in this stub. In DevExpress it opens a ribbon print preview of the chart.
        /// </summary>
        public void ShowRibbonPrintPreview() { }

        /// <summary>
        /// Each series is painted as bars whatever its ViewType, and only the first value of a
        /// point counts. When the largest value is zero or below, no bars, labels or legend are
        /// drawn. DevExpress draws each view type and plots negative values.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var g = e.Graphics;
            var top = 4;
            foreach (var t in Titles.Where(t => t.Visible && !string.IsNullOrEmpty(t.Text)))
            {
                var f = t.Font ?? Font;
                TextRenderer.DrawText(g, t.Text, f, new Rectangle(0, top, Width, f.Height + 4), ForeColor, TextFormatFlags.HorizontalCenter);
                top += f.Height + 4;
            }
            var series = Series.Where(s => s.Visible).Concat(TemplateSeries()).ToList();
            var points = series.Select(s => s.ShownPoints().ToList()).ToList();
            var args = points.SelectMany(p => p.Select(x => Convert.ToString(x.Argument))).Distinct().ToList();
            var max = points.SelectMany(p => p.Select(x => x.Values.FirstOrDefault())).DefaultIfEmpty(0).Max();
            if (args.Count == 0 || max <= 0) return;
            var area = new Rectangle(40, top + 4, Width - 160, Height - top - 40);
            if (area.Width <= 0 || area.Height <= 0) return;
            var slot = area.Width / (float)args.Count;
            var bar = slot * 0.8f / Math.Max(1, series.Count);
            for (var si = 0; si < series.Count; si++)
                using (var brush = new SolidBrush(palette[si % palette.Length]))
                    foreach (var p in points[si])
                    {
                        var ai = args.IndexOf(Convert.ToString(p.Argument));
                        var h = (float)(p.Values.FirstOrDefault() / max * area.Height);
                        g.FillRectangle(brush, area.Left + ai * slot + slot * 0.1f + si * bar, area.Bottom - h, bar, h);
                    }
            for (var ai = 0; ai < args.Count; ai++)
                TextRenderer.DrawText(g, args[ai], Font, new Rectangle((int)(area.Left + ai * slot), area.Bottom + 2, (int)slot, Font.Height), ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.EndEllipsis);
            g.DrawLine(Pens.Gray, area.Left, area.Bottom, area.Right, area.Bottom);
            for (var si = 0; si < series.Count; si++)
            {
                using (var brush = new SolidBrush(palette[si % palette.Length])) g.FillRectangle(brush, area.Right + 10, area.Top + si * 18, 10, 10);
                TextRenderer.DrawText(g, series[si].Name, Font, new Point(area.Right + 24, area.Top + si * 18 - 2), ForeColor);
            }
        }
        /// <summary>The data member whose values split the data source's rows into series made after SeriesTemplate.</summary>
        public string SeriesDataMember { get; set; }
        /// <summary>One series a distinct value of SeriesDataMember, with the template's argument and value members.</summary>
        IEnumerable<Series> TemplateSeries()
        {
            if (string.IsNullOrEmpty(SeriesDataMember) || DataSource == null || !(ListBindingHelper.GetList(DataSource) is IEnumerable rows)) yield break;
            foreach (var g in rows.Cast<object>().GroupBy(r => Convert.ToString(DevExpress.XtraEditors.Repository.RepositoryItemLookUpEditBase.Field(r, SeriesDataMember))))
            {
                var s = new Series { Name = g.Key, ArgumentDataMember = SeriesTemplate.ArgumentDataMember, ValueDataMembersSerializable = SeriesTemplate.ValueDataMembersSerializable, View = SeriesTemplate.View, Label = SeriesTemplate.Label, DataSource = g.ToList() };
                yield return s;
            }
        }
    }
}

namespace DevExpress.XtraCharts.Localization { internal static class Namespace { } }

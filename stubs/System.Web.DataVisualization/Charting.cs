// Stand-in for System.Web.DataVisualization (the ASP.NET Chart control, not in Mono): only the members this site calls; a chart renders its series as a plain HTML table with value bars.
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace System.Web.UI.DataVisualization.Charting
{
    public enum SeriesChartType { Point, Line, Spline, Bar, Column, Area, Pie, Doughnut, Funnel, Pyramid }

    public enum MarkerStyle { None, Square, Circle }

    public abstract class ChartNamedElement
    {
        public string Name { get; set; }
    }

    public class ChartNamedElementCollection<T> : Collection<T> where T : ChartNamedElement, new()
    {
        public T this[string name] => this.FirstOrDefault(e => e.Name == name) ?? throw new ArgumentException("No element named " + name);

        public T Add(string name)
        {
            var e = new T { Name = name };
            Add(e);
            return e;
        }
    }

    public class Axis
    {
        public string Title { get; set; } = "";
        public double Interval { get; set; }
        public double Maximum { get; set; } = double.NaN;
        public int LabelAutoFitMinFontSize { get; set; } = 6;
    }

    public class ChartArea3DStyle
    {
        public bool Enable3D { get; set; }
        public int Inclination { get; set; } = 30;
    }

    public class ChartArea : ChartNamedElement
    {
        [PersistenceMode(PersistenceMode.InnerProperty)] public Axis AxisX { get; } = new Axis();
        [PersistenceMode(PersistenceMode.InnerProperty)] public Axis AxisY { get; } = new Axis();
        [PersistenceMode(PersistenceMode.InnerProperty)] public ChartArea3DStyle Area3DStyle { get; } = new ChartArea3DStyle();
    }

    public class ChartAreaCollection : ChartNamedElementCollection<ChartArea> { }

    public class LegendItem
    {
        public string Name { get; set; }
        public Color Color { get; set; }
        public MarkerStyle MarkerStyle { get; set; }
    }

    public class LegendItemsCollection : Collection<LegendItem> { }

    public class Legend : ChartNamedElement
    {
        public bool Enabled { get; set; } = true;
        public Color BackColor { get; set; }
        public Color BorderColor { get; set; }
        public Color ForeColor { get; set; }
        public string DockedToChartArea { get; set; } = "NotSet";
        public LegendItemsCollection CustomItems { get; } = new LegendItemsCollection();
    }

    public class LegendCollection : ChartNamedElementCollection<Legend> { }

    public class Title : ChartNamedElement
    {
        public string Text { get; set; }
    }

    public class TitleCollection : ChartNamedElementCollection<Title>
    {
        /// <summary>Adds a title that shows the given text.</summary>
        public new Title Add(string text)
        {
            var t = base.Add(text);
            t.Text = text;
            return t;
        }
    }

    public class DataPoint
    {
        public object XValue { get; set; }
        public double[] YValues { get; set; } = { 0 };
        public string AxisLabel { get; set; } = "";
        public string Label { get; set; } = "";
        public string ToolTip { get; set; } = "";
        public Color Color { get; set; }
    }

    public class DataPointCollection : Collection<DataPoint> { }

    public class Series : ChartNamedElement
    {
        SeriesChartType chartType = SeriesChartType.Column;

        public SeriesChartType ChartType { get => chartType; set => chartType = value; }

        /// <summary>The chart type by name; a name that is no chart type throws.</summary>
        public string ChartTypeName
        {
            get => chartType.ToString();
            set
            {
                if (!Enum.TryParse(value, false, out SeriesChartType t) || !Enum.IsDefined(typeof(SeriesChartType), t))
                    throw new ArgumentException("Chart type '" + value + "' is not supported.");
                chartType = t;
            }
        }

        public DataPointCollection Points { get; } = new DataPointCollection();
        public string Label { get; set; } = "";
        public string LegendText { get; set; } = "";
        public string ToolTip { get; set; } = "";
        public bool IsValueShownAsLabel { get; set; }
        public Color Color { get; set; }
    }

    public class SeriesCollection : ChartNamedElementCollection<Series> { }

    [ParseChildren(true), PersistChildren(false)]
    public class Chart : WebControl
    {
        [PersistenceMode(PersistenceMode.InnerProperty)] public SeriesCollection Series { get; } = new SeriesCollection();
        [PersistenceMode(PersistenceMode.InnerProperty)] public ChartAreaCollection ChartAreas { get; } = new ChartAreaCollection();
        [PersistenceMode(PersistenceMode.InnerProperty)] public LegendCollection Legends { get; } = new LegendCollection();
        [PersistenceMode(PersistenceMode.InnerProperty)] public TitleCollection Titles { get; } = new TitleCollection();

        protected override HtmlTextWriterTag TagKey => HtmlTextWriterTag.Div;

        /// <summary>Makes one series for each numeric column other than <paramref name="xField"/>,
        /// one point a row, with the row's <paramref name="xField"/> value as the axis label.</summary>
        public void DataBindTable(IEnumerable dataSource, string xField)
        {
            var view = dataSource as DataView ?? (dataSource as DataTable)?.DefaultView;
            if (view == null) throw new ArgumentException("DataBindTable takes a DataTable or DataView.");
            foreach (DataColumn col in view.Table.Columns)
            {
                if (string.Equals(col.ColumnName, xField, StringComparison.OrdinalIgnoreCase) || !IsNumeric(col.DataType)) continue;
                var s = new Series { Name = col.ColumnName };
                foreach (DataRowView row in view)
                {
                    object y = row[col.ColumnName], x = string.IsNullOrEmpty(xField) ? null : row[xField];
                    s.Points.Add(new DataPoint
                    {
                        XValue = x,
                        AxisLabel = Convert.ToString(x, CultureInfo.CurrentCulture),
                        YValues = new[] { y == DBNull.Value ? 0 : Convert.ToDouble(y, CultureInfo.InvariantCulture) }
                    });
                }
                Series.Add(s);
            }
        }

        static bool IsNumeric(Type t) => t == typeof(int) || t == typeof(long) || t == typeof(short) || t == typeof(byte)
            || t == typeof(decimal) || t == typeof(double) || t == typeof(float) || t == typeof(uint) || t == typeof(ulong);

        static string Html(string s) => HttpUtility.HtmlEncode(s ?? "");

        static string Keywords(string text, DataPoint p, double total) => text
            .Replace("#PERCENT", total == 0 ? "0.00 %" : (p.YValues[0] / total).ToString("P2"))
            .Replace("#VALY", p.YValues[0].ToString(CultureInfo.CurrentCulture))
            .Replace("#VALX", Convert.ToString(p.XValue))
            .Replace("#AXISLABEL", p.AxisLabel);

        protected override void RenderContents(HtmlTextWriter w)
        {
            var area = ChartAreas.FirstOrDefault();
            w.Write("<table class=\"chart\">");
            if (Titles.Count > 0)
                w.Write("<caption>" + string.Join("<br/>", Titles.Select(t => Html(t.Text))) + "</caption>");
            if (area != null && !string.IsNullOrEmpty(area.AxisY.Title))
                w.Write("<tr><th></th><th colspan=\"" + Math.Max(1, Series.Count) + "\">" + Html(area.AxisY.Title) + "</th></tr>");
            w.Write("<tr><th>" + Html(area?.AxisX.Title) + "</th>");
            foreach (var s in Series) w.Write("<th title=\"" + Html(s.ToolTip) + "\">" + Html(s.Name) + "</th>");
            w.Write("</tr>");
            double max = Series.SelectMany(s => s.Points).Select(p => p.YValues[0]).DefaultIfEmpty(0).Max();
            if (area != null && !double.IsNaN(area.AxisY.Maximum) && area.AxisY.Maximum > max) max = area.AxisY.Maximum;
            int rows = Series.Count == 0 ? 0 : Series.Max(s => s.Points.Count);
            for (int i = 0; i < rows; i++)
            {
                var first = Series.First(s => s.Points.Count > i).Points[i];
                w.Write("<tr><td>" + Html(first.AxisLabel) + "</td>");
                foreach (var s in Series)
                {
                    if (i >= s.Points.Count) { w.Write("<td></td>"); continue; }
                    var p = s.Points[i];
                    double total = s.Points.Sum(q => q.YValues[0]);
                    string label = !string.IsNullOrEmpty(p.Label) ? p.Label : !string.IsNullOrEmpty(s.Label) ? s.Label
                        : s.IsValueShownAsLabel ? "#VALY" : "";
                    Color c = !p.Color.IsEmpty ? p.Color : !s.Color.IsEmpty ? s.Color : Color.SteelBlue;
                    int width = max > 0 ? (int)Math.Round(200 * Math.Max(0, p.YValues[0]) / max) : 0;
                    w.Write("<td title=\"" + Html(p.ToolTip) + "\"><span style=\"display:inline-block;height:1em;width:" + width
                        + "px;background-color:" + ColorTranslator.ToHtml(c) + "\"></span> " + Html(Keywords(label, p, total)) + "</td>");
                }
                w.Write("</tr>");
            }
            w.Write("</table>");
            foreach (var legend in Legends.Where(l => l.Enabled))
            {
                w.Write("<ul class=\"chart-legend\" style=\"color:" + ColorTranslator.ToHtml(legend.ForeColor) + ";background-color:"
                    + ColorTranslator.ToHtml(legend.BackColor) + ";border:1px solid " + ColorTranslator.ToHtml(legend.BorderColor) + "\">");
                var pie = Series.FirstOrDefault(s => s.ChartType == SeriesChartType.Pie || s.ChartType == SeriesChartType.Doughnut
                    || s.ChartType == SeriesChartType.Funnel || s.ChartType == SeriesChartType.Pyramid);
                if (legend.CustomItems.Count > 0)
                    foreach (var item in legend.CustomItems) LegendEntry(w, item.Color, item.Name);
                else if (pie != null)
                    foreach (var p in pie.Points)
                        LegendEntry(w, p.Color, Keywords(string.IsNullOrEmpty(pie.LegendText) ? "#AXISLABEL" : pie.LegendText, p, pie.Points.Sum(q => q.YValues[0])));
                else
                    foreach (var s in Series) LegendEntry(w, s.Color, string.IsNullOrEmpty(s.LegendText) ? s.Name : s.LegendText);
                w.Write("</ul>");
            }
        }

        static void LegendEntry(HtmlTextWriter w, Color c, string text) =>
            w.Write("<li><span style=\"display:inline-block;width:1em;height:1em;background-color:" + ColorTranslator.ToHtml(c.IsEmpty ? Color.SteelBlue : c)
                + "\"></span> " + Html(text) + "</li>");
    }
}

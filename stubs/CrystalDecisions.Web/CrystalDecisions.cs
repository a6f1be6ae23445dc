// Stand-in for the Crystal Reports runtime (CrystalDecisions.CrystalReports.Engine, .Shared, .Web), which is a whole report engine: it keeps what the code sets and renders nothing; exporting reports that it cannot render fails with a message.
using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace CrystalDecisions.Shared
{
    public enum ExportFormatType { PortableDocFormat, ExcelRecord }
}

namespace CrystalDecisions.CrystalReports.Engine
{
    using CrystalDecisions.Shared;

    /// <summary>A report: the .rpt path, its data source and parameter values, kept as set.</summary>
    public class ReportDocument : IDisposable
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public string FileName { get; private set; }
        public object DataSource { get; private set; }

        public void Load(string filename) { FileName = filename; }
        public void SetDataSource(object dataSource) { DataSource = dataSource; }
        public void SetParameterValue(string name, object value) { parameters[name] = value; }

        public void ExportToDisk(ExportFormatType formatType, string fileName)
        {
            throw new NotSupportedException("Report '" + FileName + "' cannot be exported to " + formatType + ": no report engine is installed.");
        }

        public object Clone()
        {
            var copy = new ReportDocument { FileName = FileName, DataSource = DataSource };
            foreach (var p in parameters) copy.parameters[p.Key] = p.Value;
            return copy;
        }

        public void Close() { FileName = null; DataSource = null; parameters.Clear(); }
        public void Dispose() { Close(); }
    }
}

namespace CrystalDecisions.Web
{
    /// <summary>The report viewer control: keeps its settings and renders an empty block.</summary>
    public class CrystalReportViewer : WebControl
    {
        public object ReportSource { get; set; }
        public bool ReuseParameterValuesOnRefresh { get; set; }
        public bool HasExportButton { get; set; } = true;

        protected override HtmlTextWriterTag TagKey => HtmlTextWriterTag.Div;
    }
}

// Stand-in for Microsoft.ReportViewer.WebForms (the RDLC report viewer, a whole report engine): it keeps the report path and data sources the code sets and renders an empty block.
using System.Collections.ObjectModel;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Microsoft.Reporting.WebForms
{
    public enum ProcessingMode { Local, Remote }

    public class ReportDataSource
    {
        public ReportDataSource(string name, object dataSourceValue) { Name = name; Value = dataSourceValue; }

        public string Name { get; set; }
        public object Value { get; set; }
    }

    public class ReportDataSourceCollection : Collection<ReportDataSource> { }

    public class LocalReport
    {
        public string ReportPath { get; set; }
        public ReportDataSourceCollection DataSources { get; } = new ReportDataSourceCollection();

        public void Refresh() { }
    }

    public class ReportViewer : WebControl
    {
        public ProcessingMode ProcessingMode { get; set; } = ProcessingMode.Local;
        public LocalReport LocalReport { get; } = new LocalReport();

        protected override HtmlTextWriterTag TagKey => HtmlTextWriterTag.Div;
    }
}

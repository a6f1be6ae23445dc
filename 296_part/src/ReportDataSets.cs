// The report pages' typed DataSets, whose .xsd files are missing: plain DataSets holding the tables that the code fills.
public class DateWise : System.Data.DataSet
{
    public DateWise() { Tables.Add("AMS_Log"); }
}

public class CDRReport : System.Data.DataSet
{
    public CDRReport()
    {
        foreach (string table in new[] { "CDR_Performance", "CDR_Performance1", "CDR", "CDRSummary", "CallEndAt", "ACDPerFormance" })
        {
            Tables.Add(table);
        }
    }
}

public class XLiteLog : System.Data.DataSet
{
    public XLiteLog() { Tables.Add("XLite_Log"); }
}

public class AgentSummary : System.Data.DataSet
{
    public AgentSummary() { Tables.Add("AMSReport"); }
}

public class FileReports : System.Data.DataSet
{
    public FileReports() { Tables.Add("Reports"); }
}

public class Conference : System.Data.DataSet
{
    public Conference() { Tables.Add("Conference_Call"); }
}

// TicketSummery: the typed DataSet (TicketSummery.xsd) that Report hands to its ticket reports; the xsd was not in the first commit.
public class TicketSummery : System.Data.DataSet
{
}

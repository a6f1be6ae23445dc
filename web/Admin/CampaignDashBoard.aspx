<%@ Page Language="C#" Inherits="Admin_CampaignDashBoard" %>
<%@ Register Assembly="System.Web.DataVisualization" Namespace="System.Web.UI.DataVisualization.Charting" TagPrefix="asp" %>
<html>
<body>
  <form id="form1" runat="server">
    <asp:ScriptManager ID="ScriptManager1" runat="server" />
    <asp:Timer ID="Timer1" runat="server" OnTick="Timer1_Tick" />
    <asp:HiddenField ID="SQLQueryDispositionStatus" runat="server" />
    <asp:HiddenField ID="SQLQueryAgentStatus" runat="server" />
    <asp:HiddenField ID="SQLQueryPerformance" runat="server" />
    <asp:HiddenField ID="SQLQueryQueue" runat="server" />
    <asp:Chart ID="chartDispositionStatus" runat="server">
      <ChartAreas><asp:ChartArea Name="ChartArea1" /></ChartAreas>
      <Legends><asp:Legend Name="Legend1" /></Legends>
    </asp:Chart>
    <asp:Chart ID="chartAgentStatus" runat="server">
      <ChartAreas><asp:ChartArea Name="ChartArea1" /></ChartAreas>
    </asp:Chart>
    <asp:Chart ID="chartPerformanceReport" runat="server">
      <ChartAreas><asp:ChartArea Name="ChartArea1" /></ChartAreas>
    </asp:Chart>
    Call Offered <asp:Label ID="lblCallOffered" runat="server" />
    Outgoing <asp:Label ID="lblOutgoing" runat="server" />
    Call Answered <asp:Label ID="lblCallAnswered" runat="server" />
    Call Abandoned <asp:Label ID="lblCallAbandan" runat="server" />
    Ring Time <asp:Label ID="lblRingTime" runat="server" />
    Wait Before Ring <asp:Label ID="lblWaitBeroreRing" runat="server" />
    Wait Before Answer <asp:Label ID="lblWaitBeforeAnswer" runat="server" />
    Average Talk Time <asp:Label ID="lblAvgrageTalkTime" runat="server" />
    Agents <asp:Label ID="lblAvgNoOfAgents" runat="server" />
    <asp:Label ID="lblQueue" runat="server" Text="Queue" /> <asp:Label ID="lblQueueValue" runat="server" />
    <asp:Label ID="lblQueueTime" runat="server" Text="Queue Time" /> <asp:Label ID="lblQueueTimeValue" runat="server" />
  </form>
</body>
</html>

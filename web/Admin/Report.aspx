<%@ Page Language="C#" Inherits="Admin_Report" %>
<%@ Register Assembly="System.Web.DataVisualization" Namespace="System.Web.UI.DataVisualization.Charting" TagPrefix="asp" %>
<%@ Register Assembly="CrystalDecisions.Web" Namespace="CrystalDecisions.Web" TagPrefix="CR" %>
<html>
<body>
<form id="form1" runat="server">
  <asp:ScriptManager ID="ScriptManager1" runat="server" />
  <asp:Label ID="lblmsg" runat="server" />
  <CR:CrystalReportViewer ID="CrystalReportViewer1" runat="server" />
  <asp:UpdatePanel ID="UpdatePanel1" runat="server">
    <ContentTemplate>
      <asp:DropDownList ID="ddlChartType" runat="server" AutoPostBack="true" />
      <asp:RadioButtonList ID="rblInclinationAngle" runat="server" AutoPostBack="true">
        <asp:ListItem Selected="True">0</asp:ListItem><asp:ListItem>30</asp:ListItem><asp:ListItem>60</asp:ListItem>
      </asp:RadioButtonList>
      <asp:CheckBox ID="UseLegendOutSide" runat="server" AutoPostBack="true" />
      <asp:CheckBox ID="cbUse3D" runat="server" AutoPostBack="true" />
      <asp:TextBox ID="chartWidth" runat="server" AutoPostBack="true" />
      <asp:TextBox ID="chartHeight" runat="server" AutoPostBack="true" />
      <asp:CheckBox ID="ShowValue" runat="server" AutoPostBack="true" />
      <asp:Chart ID="Chart1" runat="server">
        <ChartAreas><asp:ChartArea Name="ChartArea1" /></ChartAreas>
        <Legends><asp:Legend Name="Legend1" /></Legends>
      </asp:Chart>
      <asp:PlaceHolder ID="PlaceHolder1" runat="server" />
    </ContentTemplate>
  </asp:UpdatePanel>
</form>
</body>
</html>

<%@ Page Language="C#" Inherits="PBXStatus" %>
<%@ Register Assembly="System.Web.DataVisualization" Namespace="System.Web.UI.DataVisualization.Charting" TagPrefix="asp" %>
<html><head runat="server"><title></title></head><body><form id="form1" runat="server">
  <asp:ScriptManager ID="ScriptManager1" runat="server" />
  <asp:UpdatePanel ID="UpdatePanel2" runat="server"><ContentTemplate>
    <asp:DropDownList ID="ddlChartType" runat="server" AutoPostBack="true" />
    <asp:RadioButtonList ID="rblInclinationAngle" runat="server" AutoPostBack="true"><asp:ListItem Selected="True">0</asp:ListItem><asp:ListItem>30</asp:ListItem><asp:ListItem>60</asp:ListItem></asp:RadioButtonList>
    <asp:CheckBox ID="UseLegendOutSide" runat="server" AutoPostBack="true" /><asp:CheckBox ID="cbUse3D" runat="server" AutoPostBack="true" />
    <asp:TextBox ID="chartWidth" runat="server" AutoPostBack="true" /><asp:TextBox ID="chartHeight" runat="server" AutoPostBack="true" />
    <asp:CheckBox ID="ShowValue" runat="server" AutoPostBack="true" /><asp:Label ID="Label1" runat="server" />
    <asp:Chart ID="Chart1" runat="server"><ChartAreas><asp:ChartArea Name="ChartArea1" /></ChartAreas></asp:Chart>
  </ContentTemplate></asp:UpdatePanel>
  <asp:Timer ID="Timer1" runat="server" Interval="5000" OnTick="Timer1_Tick" />
  <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
    <asp:PlaceHolder ID="PlaceHolder1" runat="server" /><asp:HiddenField ID="sqlQuery" runat="server" />
    <asp:Label ID="lblMessage" runat="server" /><asp:Label ID="lblMaxCallInQueue" runat="server" />
  </ContentTemplate></asp:UpdatePanel>
</form></body></html>

<%@ Page Language="C#" Inherits="CRMStatusPieChart" %>
<html><head runat="server"><title></title></head><body><form id="form1" runat="server">
  <asp:ScriptManager ID="ScriptManager1" runat="server" />
  <asp:Timer ID="Timer1" runat="server" Interval="60000" OnTick="Timer1_Tick" />
  <asp:DropDownList ID="ddlChartType" runat="server" AutoPostBack="true" />
  <asp:CheckBox ID="cbUse3D" runat="server" />
  <asp:RadioButtonList ID="rblInclinationAngle" runat="server">
    <asp:ListItem Value="0" /><asp:ListItem Value="30" Selected="True" /><asp:ListItem Value="60" />
  </asp:RadioButtonList>
  <asp:CheckBox ID="ShowLegend" runat="server" Checked="true" />
  <asp:CheckBox ID="ShowValue" runat="server" />
  <asp:TextBox ID="chartWidth" runat="server" />
  <asp:TextBox ID="chartHeight" runat="server" />
  <asp:PlaceHolder ID="PlaceHolder1" runat="server" />
</form></body></html>

<%@ Page Language="C#" Inherits="cp_DispositionDetails" %>
<html><head runat="server"><title></title></head><body><form id="form1" runat="server">
  <asp:ScriptManager ID="ScriptManager1" runat="server" />
  <asp:Timer ID="Timer1" runat="server" Enabled="false" Interval="60000" />
  <asp:CheckBox ID="AutoRefresh" runat="server" AutoPostBack="true" OnCheckedChanged="AutoRefresh_CheckedChanged" />
  <asp:DropDownList ID="ddlChartType" runat="server" />
  <asp:CheckBox ID="cbUse3D" runat="server" />
  <asp:RadioButtonList ID="rblInclinationAngle" runat="server">
    <asp:ListItem Value="0" /><asp:ListItem Value="30" Selected="True" /><asp:ListItem Value="60" />
  </asp:RadioButtonList>
  <asp:CheckBox ID="ShowLegend" runat="server" Checked="true" />
  <asp:CheckBox ID="ShowValue" runat="server" />
  <asp:TextBox ID="chartWidth" runat="server" />
  <asp:TextBox ID="chartHeight" runat="server" />
  <asp:Button ID="btnRefresh" runat="server" Text="Refresh" OnClick="btnRefresh_Click" />
  <asp:PlaceHolder ID="PlaceHolder1" runat="server" />
</form></body></html>

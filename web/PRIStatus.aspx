<%@ Page Language="C#" Inherits="PRIStatus" %>
<html>
<body>
<form id="form1" runat="server">
  <asp:ScriptManager ID="ScriptManager1" runat="server" />
  <asp:Timer ID="Timer1" runat="server" OnTick="Timer1_Tick" />
  <asp:CheckBox ID="IsAutoRefresh" runat="server" Text="Auto Refresh" AutoPostBack="true" OnCheckedChanged="IsAutoRefresh_CheckedChanged" />
  <asp:Button ID="btnReferesh" runat="server" Text="Refresh" OnClick="btnReferesh_Click" />
  <asp:Label ID="lblTime" runat="server" />
  <asp:Label ID="lblMessage" runat="server" />
  <asp:GridView ID="GVPRI_Status" runat="server" OnRowDataBound="GVTrunk_Status_RowDataBound" />
</form>
</body>
</html>

<%@ Page Language="C#" Inherits="LORDELIA_LORDELIAList" %>
<html><body><form id="form1" runat="server">
  <asp:Label ID="lblMessage" runat="server" />
  <asp:DataGrid ID="dgvResult" runat="server" />
</form></body></html>

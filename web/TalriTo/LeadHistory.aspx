<%@ Page Language="C#" Inherits="TalriTo_LeadHistory" %>
<html><body><form id="form1" runat="server">
  <asp:GridView ID="GridView1" runat="server" />
</form></body></html>

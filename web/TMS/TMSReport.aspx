<%@ Page Language="C#" Inherits="TMS_TMSReport" %>
<html>
<body>
<form id="form1" runat="server">
  From <asp:TextBox ID="txtfromdate" runat="server" />
  To <asp:TextBox ID="txttodate" runat="server" />
  <asp:Button ID="btnsearch" runat="server" Text="Search" OnClick="btnsearch_Click" />
  <asp:GridView ID="gvSearchResult" runat="server" />
</form>
</body>
</html>

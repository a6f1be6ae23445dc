<%@ Page Language="C#" Inherits="getdriverdetail" %>
<html>
<body>
<form id="form1" runat="server">
  <asp:GridView ID="gvDriver" runat="server" />
</form>
</body>
</html>

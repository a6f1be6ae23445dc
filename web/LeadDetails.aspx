<%@ Page Language="C#" Inherits="LeadDetails" %>
<html>
<head runat="server"><title></title></head>
<body>
<form id="form1" runat="server">
  <asp:Label ID="Label1" runat="server" Text="Lead" />
  <asp:PlaceHolder ID="PlaceHolder_Master" runat="server" />
  <asp:Label ID="Label2" runat="server" Text="Calls" />
  <asp:PlaceHolder ID="PlaceHolder_Log" runat="server" />
</form>
</body>
</html>

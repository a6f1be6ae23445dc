<%@ Page Language="C#" Inherits="EscortAfterSave" %>
<html>
<head runat="server"><title></title></head>
<body>
<form id="form1" runat="server">
  <asp:Label ID="Client_Id" runat="server" />
  <asp:Label ID="Customer_Name" runat="server" />
  <asp:Label ID="Phone_No" runat="server" />
</form>
</body>
</html>

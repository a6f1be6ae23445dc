<%@ Page Language="C#" Inherits="EmailModule_EmailContent" %>
<html>
<body>
<form id="form1" runat="server">
  <asp:Literal ID="ltrMessage" runat="server" />
</form>
</body>
</html>

<%@ Page Language="C#" Inherits="extcrm" %>
<html>
<body>
<form id="form1" runat="server">
  <asp:TextBox ID="AgentName" runat="server" />
  <asp:TextBox ID="Phone_No" runat="server" />
  <asp:Button ID="btnDial" runat="server" Text="Dial" OnClick="btnDial_Click" />
  <asp:Label ID="lblmsg" runat="server" />
</form>
</body>
</html>

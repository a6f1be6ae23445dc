<%@ Page Language="C#" Inherits="Admin_UserLoginState" %>
<html>
<head runat="server"><title></title></head>
<body>
<form id="form1" runat="server">
  <asp:Button ID="Logoutall" runat="server" Text="Logout All" OnClick="Logoutall_Click" />
  <asp:GridView ID="gvUser" runat="server" AutoGenerateColumns="false">
    <Columns>
      <asp:BoundField DataField="UserName" HeaderText="User" />
      <asp:BoundField DataField="UserIp" HeaderText="IP" />
      <asp:BoundField DataField="LastUpdate" HeaderText="Last Update" />
      <asp:TemplateField><ItemTemplate><asp:Button ID="Logout" runat="server" Text="Logout" CommandArgument='<%# Eval("UserName") %>' OnClick="Logout_Click" /></ItemTemplate></asp:TemplateField>
    </Columns>
  </asp:GridView>
  <asp:Label ID="lblCurrentPosition" runat="server" Text="1" Visible="false" />
  <asp:Label ID="lblRowId" runat="server" Text="0" Visible="false" />
  <asp:Label ID="lblMode" runat="server" Visible="false" />
  <asp:Label ID="lblAddRight" runat="server" Visible="false" />
  <asp:Label ID="lblEditRight" runat="server" Visible="false" />
  <asp:Label ID="lblDelRight" runat="server" Visible="false" />
</form>
</body>
</html>

<%@ Page Language="C#" Inherits="MaxWelcome" %>
<html>
<body>
    <form id="form1" runat="server">
        <asp:GridView ID="gvData" runat="server" />
    </form>
</body>
</html>

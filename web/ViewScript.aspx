<%@ Page Language="C#" Inherits="ViewScript" %>
<html>
<body>
<form id="form1" runat="server"><asp:Literal ID="ltrscript" runat="server" /></form>
</body>
</html>

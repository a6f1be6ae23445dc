<%@ Page Language="C#" Inherits="Script" %>
<html>
<head runat="server"><title>Script</title></head>
<body><form id="form1" runat="server"><asp:Literal ID="LiteralScript" runat="server" /></form></body>
</html>

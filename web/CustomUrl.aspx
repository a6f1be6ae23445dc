<%@ Page Language="C#" Inherits="CustomUrl" %>
<html>
<head runat="server"><title></title></head>
<body>
<form id="form1" runat="server"></form>
</body>
</html>

<%@ Page Language="C#" Inherits="Magic_Bricks_ExecuteURL" %>
<html>
<head runat="server"><title></title></head>
<body>
<form id="form1" runat="server"></form>
</body>
</html>

<%@ Page Language="C#" Inherits="socketio" %>
<html>
<body>
<form id="form1" runat="server">
</form>
</body>
</html>

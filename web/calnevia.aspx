<%@ Page Language="C#" Inherits="calnevia" %>
<html>
<head id="Head1" runat="server"><title></title></head>
<body>
<form id="form1" runat="server">
  <asp:ScriptManager ID="ScriptManager1" runat="server" />
</form>
</body>
</html>

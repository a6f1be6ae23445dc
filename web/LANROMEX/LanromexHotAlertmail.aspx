<%@ Page Language="C#" Inherits="LANROMEX_LanromexHotAlertmail" %>
<html>
<head runat="server"><title></title></head>
<body>
<form id="form1" runat="server"><asp:ScriptManager ID="ScriptManager1" runat="server" /></form>
</body>
</html>

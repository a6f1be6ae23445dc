<%@ Page Language="C#" Inherits="imcaftersave" %>
<html>
<head runat="server"><title></title></head>
<body>
<form id="form1" runat="server">
<asp:HiddenField ID="hiq" runat="server" />
</form>
</body>
</html>

<%@ Page Language="C#" Inherits="ShowError" %>
<html>
<head runat="server"><title>Error</title></head>
<body><form id="form1" runat="server"><asp:TextBox ID="MessageTextBox" runat="server" TextMode="MultiLine" /></form></body>
</html>

<%@ Page Language="C#" Inherits="aftersavepctech" %>
<html><body><form id="form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<asp:Label ID="Label1" runat="server" /><asp:Label ID="Label2" runat="server" /><asp:Label ID="Client_Id" runat="server" />
</form></body></html>

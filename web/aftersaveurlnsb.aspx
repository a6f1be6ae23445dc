<%@ Page Language="C#" Inherits="aftersaveurlnsb" %>
<html><body><form id="form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" /></form></body></html>

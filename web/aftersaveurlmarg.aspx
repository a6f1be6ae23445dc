<%@ Page Language="C#" Inherits="aftersaveurlmarg" %>
<html><body><form id="form1" runat="server"><asp:ScriptManager ID="ScriptManager1" runat="server" /></form></body></html>

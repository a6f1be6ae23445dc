<%@ Page Language="C#" Inherits="BelrimexAftersave" %>
<html><body><form runat="server"><asp:ScriptManager runat="server" /></form></body></html>

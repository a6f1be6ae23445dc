<%@ Page Language="C#" Inherits="testing" %>
<html><body><form runat="server"><asp:Button runat="server" OnClick="Unnamed_Click" /></form></body></html>

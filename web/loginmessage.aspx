<%@ Page Language="C#" Inherits="LoginMessage" %>
<html><body><form id="form1" runat="server">
<div id="ShowError" runat="server"><asp:Label ID="ErrorMessage" runat="server" /></div>
<asp:HyperLink ID="HyperLink1" runat="server" NavigateUrl="~/Login.aspx" />
</form></body></html>

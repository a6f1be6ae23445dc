<%@ Page Language="C#" Inherits="API" %>
<html><body><form id="form1" runat="server"></form></body></html>

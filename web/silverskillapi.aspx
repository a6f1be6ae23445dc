<%@ Page Language="C#" Inherits="silverskillapi" %>
<html><body><form id="form1" runat="server"></form></body></html>

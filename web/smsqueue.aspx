<%@ Page Language="C#" Inherits="smsqueue" %>
<html><body><form id="form1" runat="server"></form></body></html>

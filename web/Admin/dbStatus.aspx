<%@ Page Language="C#" Inherits="Admin_dbStatus" %>
<html><body><form id="form1" runat="server"></form></body></html>

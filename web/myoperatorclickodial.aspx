<%@ Page Language="C#" Inherits="myoperatorclickodial" %>
<html><body><form id="form1" runat="server"></form></body></html>

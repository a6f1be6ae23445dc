<%@ Page Language="C#" Inherits="CKBirlaleadsquared" %>
<html><body><form id="form1" runat="server"></form></body></html>

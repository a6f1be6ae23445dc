<%@ Page Language="C#" Inherits="AfterSaveGalsalix" %>
<html><body><form id="form1" runat="server"></form></body></html>

<%@ Page Language="C#" Inherits="Bihartms" %>
<html><body><form id="form1" runat="server"><iframe id="iframeTMS" runat="server"></iframe></form></body></html>

<%@ Page Language="C#" Inherits="IRCTC_IRCTC" %>
<html><head runat="server"><title>IRCTC</title></head><body><form id="form1" runat="server">
  <asp:ScriptManager ID="ScriptManager1" runat="server" EnablePageMethods="true" />
</form></body></html>

<%@ Page Language="C#" Inherits="UpdateLogin" %>
<html><head id="Head" runat="server"></head><body><form id="form1" runat="server">
  <asp:ScriptManager ID="ScriptManager1" runat="server" />
  <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
    <asp:Timer ID="Timer1" runat="server" Interval="60000" />
  </ContentTemplate></asp:UpdatePanel>
</form></body></html>

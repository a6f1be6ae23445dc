<%@ Page Language="C#" Inherits="GALSALIXCallWaiting" %>
<html><body><form id="form1" runat="server">
  <asp:ScriptManager ID="ScriptManager1" runat="server" />
  <asp:UpdatePanel ID="UpdatePanel" runat="server"><ContentTemplate>
    <asp:Timer ID="Timer1" runat="server" Interval="1000" OnTick="Timer1_Tick" />
    <asp:Button ID="btnTime" runat="server" />
    <asp:Button ID="btnIdle" runat="server" OnClick="btnIdle_Click" />
  </ContentTemplate></asp:UpdatePanel>
</form></body></html>

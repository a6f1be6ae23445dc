<%@ Page Language="C#" Inherits="EMRCallWaiting" %>
<html><body><form id="form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<asp:UpdatePanel ID="UpdatePanel" runat="server"><ContentTemplate>
  <asp:Button ID="btnTime" runat="server" />
  <asp:Timer ID="Timer1" runat="server" Interval="3000" OnTick="Timer1_Tick" />
</ContentTemplate></asp:UpdatePanel>
</form></body></html>

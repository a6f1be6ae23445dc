<%@ Page Language="C#" Inherits="footer1" %>
<html><body><form id="form1" runat="server">
  <asp:ScriptManager ID="ScriptManager1" runat="server" />
  <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
    <asp:Timer ID="Timer1" runat="server" Interval="60000" OnTick="Timer1_Tick" />
    <asp:Button ID="btnTime" runat="server" />
    <asp:Label ID="lblLoinId" runat="server" />
    <asp:Label ID="lblExtentionNo" runat="server" />
    <asp:Label ID="lblCampaign" runat="server" />
    <asp:Label ID="lblTerminal" runat="server" />
    <asp:Label ID="lblBreakTime" runat="server" />
    <asp:Label ID="lblLoginTime" runat="server" />
    <asp:Label ID="lblwrap" runat="server" />
  </ContentTemplate></asp:UpdatePanel>
</form></body></html>

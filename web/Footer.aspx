<%@ Page Language="C#" Inherits="Footer" %>
<html><body><form id="form1" runat="server">
  <asp:ScriptManager ID="ScriptManager1" runat="server" />
  <asp:HiddenField ID="Admin_Multi_Login" runat="server" />
  <asp:HiddenField ID="User_Multi_Login" runat="server" />
  <asp:LoginName ID="LoginName1" runat="server" />
  <asp:HyperLink ID="HyperLink2" runat="server" />
  <asp:HyperLink ID="ChangePassowrd" runat="server" />
  <asp:HyperLink ID="Logout" runat="server" />
  <asp:HyperLink ID="HyperLink1" runat="server" />
  <asp:Label ID="lblHKey" runat="server" />
  <asp:Label ID="Demo_Copy" runat="server" Text="Demo Copy" Visible="false" />
  <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
    <asp:Label ID="lblRemainingDays" runat="server" />
    <asp:Timer ID="timer1" runat="server" Interval="60000" OnTick="timer1_Tick" />
  </ContentTemplate></asp:UpdatePanel>
</form></body></html>

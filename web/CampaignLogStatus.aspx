<%@ Page Language="C#" Inherits="CampaignLogStatus" %>
<html><head runat="server"><title></title></head><body>
<form id="form1" runat="server">
  <asp:ScriptManager ID="ScriptManager1" runat="server" />
  <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
    <asp:Timer ID="Timer1" runat="server" Interval="5000" OnTick="Timer1_Tick" />
    <asp:Label ID="Label2" runat="server" />
    <asp:GridView ID="gvCampaign" runat="server" />
    <asp:Label ID="lblQuery" runat="server" Visible="false" />
  </ContentTemplate></asp:UpdatePanel>
</form>
</body></html>

<%@ Page Language="C#" Inherits="Admin_fbposts" %>
<html><body><form id="form1" runat="server">
  <asp:ScriptManager ID="ScriptManager1" runat="server" />
  <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
    <asp:DropDownList ID="ddlProcess" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlProcess_SelectedIndexChanged" />
    <asp:DropDownList ID="ddlCampaign" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlCampaign_SelectedIndexChanged" />
    <iframe id="Iframefbposts" runat="server"></iframe>
    <asp:Label ID="lblCurrentPosition" runat="server" Text="1" Visible="false" />
    <asp:Label ID="lblRowId" runat="server" Text="0" Visible="false" />
    <asp:Label ID="lblMode" runat="server" Visible="false" />
    <asp:Label ID="lblAddRight" runat="server" Visible="false" />
    <asp:Label ID="lblEditRight" runat="server" Visible="false" />
    <asp:Label ID="lblDelRight" runat="server" Visible="false" />
  </ContentTemplate></asp:UpdatePanel>
  <asp:UpdateProgress ID="UpdateProgress1" runat="server" AssociatedUpdatePanelID="UpdatePanel1"><ProgressTemplate>...</ProgressTemplate></asp:UpdateProgress>
</form></body></html>

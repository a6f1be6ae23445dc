<%@ Page Language="C#" MasterPageFile="~/Administrator/MasterPage.master" Inherits="cp_ShutDown" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
  <iframe src="<%= ip_address %>"></iframe>
  <asp:Label ID="lblCurrentPosition" runat="server" Text="0" Visible="False" />
  <asp:Label ID="lblRowId" runat="server" Text="0" Visible="False" />
  <asp:Label ID="lblMode" runat="server" Visible="False" />
  <asp:Label ID="lblAddRight" runat="server" Visible="False" />
  <asp:Label ID="lblEditRight" runat="server" Visible="False" />
  <asp:Label ID="lblDelRight" runat="server" Visible="False" />
</asp:Content>

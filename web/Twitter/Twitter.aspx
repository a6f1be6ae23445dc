<%@ Page Language="C#" Inherits="Twitter_Twitter" %>
<html>
<body>
<form id="form1" runat="server">
  <asp:ScriptManager ID="ScriptManager1" runat="server" EnablePageMethods="true" />
  <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
    Process <asp:DropDownList ID="ddl_ProcessId" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddl_ProcessId_SelectedIndexChanged" />
    Campaign <asp:DropDownList ID="ddl_CampaignId" runat="server" />
    <asp:HiddenField ID="hdnTwitterId" runat="server" />
  </ContentTemplate></asp:UpdatePanel>
</form>
</body>
</html>

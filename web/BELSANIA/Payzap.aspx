<%@ Page Language="C#" Inherits="BELSANIA_Payzap" %>
<html>
<head id="Head1" runat="server"><title>Payzap</title></head>
<body>
<form id="form1" runat="server">
  <asp:ScriptManager ID="ScriptManager1" runat="server" />
  <asp:UpdatePanel ID="UpdatePanel" runat="server">
    <ContentTemplate>
      <asp:Button ID="btnSendInvoice" runat="server" Text="Send Invoice" OnClick="btnSendInvoice_Click" />
      <asp:Button ID="btnCheckStatus" runat="server" Text="Check Status" OnClick="btnCheckStatus_Click" />
      <asp:HiddenField ID="invId" runat="server" />
      <asp:Literal ID="ltr" runat="server" />
      <asp:GridView ID="gvInv" runat="server" />
    </ContentTemplate>
  </asp:UpdatePanel>
</form>
</body>
</html>

<%@ Page Language="C#" Inherits="BELSANIA_BELSANIAPayU" %>
<html>
<head runat="server"><title></title></head>
<body>
<form id="form1" runat="server">
  <asp:Label ID="txtinvoiceid" runat="server" />
  <asp:TextBox ID="trxid" runat="server" />
  <asp:Button ID="btnSendInvoice" runat="server" Text="Send Invoice" OnClick="btnSendInvoice_Click" />
  <asp:Button ID="btnCheckStatus" runat="server" Text="Check Status" OnClick="btnCheckStatus_Click" />
  <asp:HiddenField ID="invId" runat="server" />
  <asp:Literal ID="ltr" runat="server" />
  <asp:Literal ID="ltrPmtStatus" runat="server" />
</form>
</body>
</html>

<%@ Page Language="C#" Inherits="Drabetix_ViewDealerDocuments1" %>
<html>
<body>
<form id="form1" runat="server">
<asp:GridView ID="gvDocs" runat="server" />
</form>
</body>
</html>

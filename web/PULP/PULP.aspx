<%@ Page Language="C#" Inherits="PULP_PULP" %>
<html>
<head runat="server"><title></title></head>
<body>
<form id="form1" runat="server">
  <asp:Label ID="lblMsg" runat="server" />
  <asp:DropDownList ID="ddlApp" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlApp_SelectedIndexChanged" />
  <asp:DropDownList ID="ddlEmail" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlApp_SelectedIndexChanged" />
  <asp:GridView ID="gvCustDetail" runat="server" />
  <asp:GridView ID="gvloginDetail" runat="server" />
  <asp:GridView ID="gvAppDetails" runat="server" />
  <asp:GridView ID="gvPaymentDetails" runat="server" />
</form>
</body>
</html>

<%@ Page Language="C#" Inherits="Admin_QuickLinks" %>
<html>
<head runat="server"><title></title></head>
<body>
<form id="form1" runat="server">
  <asp:GridView ID="gvdbStatus" runat="server" />
  <asp:GridView ID="gvtablewise" runat="server" />
  <asp:GridView ID="gvindexstatus" runat="server" />
  <asp:GridView ID="gvTrunkTodayDayCalling" runat="server" AllowSorting="True" OnSorting="gvTrunkTodayDayCalling_Sorting" />
</form>
</body>
</html>

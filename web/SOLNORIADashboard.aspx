<%@ Page Language="C#" Inherits="SOLNORIADashboard" %>
<html>
<body>
<form id="form1" runat="server">
  <asp:HiddenField ID="EnableSignalr" runat="server" />
  <asp:HiddenField ID="CanLogout" runat="server" />
  <asp:Label ID="lblAddRight" runat="server" />
  <asp:Label ID="lblEditRight" runat="server" />
  <asp:Label ID="lblDelRight" runat="server" />
  <asp:ListBox ID="Process_Name" runat="server" SelectionMode="Multiple" AutoPostBack="true" OnSelectedIndexChanged="ddlProcessName_SelectedIndexChanged" />
  <asp:ListBox ID="Campaign_Name" runat="server" SelectionMode="Multiple" />
</form>
</body>
</html>

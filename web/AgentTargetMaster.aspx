<%@ Page Language="C#" Inherits="AgentTargetMaster" %>
<html>
<head runat="server"><title></title></head>
<body>
<form id="form1" runat="server">
  <asp:Label ID="Label1" runat="server" Text="Agent" /> <asp:Label ID="lblAgentName" runat="server" />
  <asp:Label ID="Label2" runat="server" Text="Date" /> <asp:Label ID="lblDate" runat="server" />
  <asp:Label ID="Label3" runat="server" Text="Target" /> <asp:TextBox ID="txtTarget_Amount" runat="server" />
  <asp:Button ID="btnSubmit" runat="server" Text="Submit" OnClick="btnSubmit_Click" />
  <asp:Label ID="lblMessage" runat="server" />
</form>
</body>
</html>

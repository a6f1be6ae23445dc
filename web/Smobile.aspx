<%@ Page Language="C#" Inherits="Smobile" %>
<html>
<body>
<form id="form1" runat="server">
  <asp:ScriptManager ID="ScriptManager1" runat="server" />
  <asp:HiddenField ID="warranty_status" runat="server" />
  <asp:HiddenField ID="Customer_Name" runat="server" />
  <asp:HiddenField ID="Address_Line_1" runat="server" />
  <asp:HiddenField ID="Country" runat="server" />
  <asp:HiddenField ID="State_Code" runat="server" />
  <asp:HiddenField ID="Email" runat="server" />
  <asp:HiddenField ID="Pin_Code" runat="server" />
  <asp:HiddenField ID="Mobile_No" runat="server" />
</form>
</body>
</html>

<%@ Page Language="C#" Inherits="LORDELIA_LORDELIAWebPage" %>
<html>
<head runat="server"><title></title></head>
<body>
<form id="form1" runat="server">
  <asp:TextBox ID="TFN" runat="server" />
  <asp:RadioButtonList ID="RadioButtonList2" runat="server"><asp:ListItem>Yes</asp:ListItem><asp:ListItem>No</asp:ListItem></asp:RadioButtonList>
  <asp:RadioButtonList ID="RadioButtonList1" runat="server"><asp:ListItem>Yes</asp:ListItem><asp:ListItem>No</asp:ListItem></asp:RadioButtonList>
  <asp:RadioButtonList ID="RadioButtonList3" runat="server"><asp:ListItem>Yes</asp:ListItem><asp:ListItem>No</asp:ListItem></asp:RadioButtonList>
  <asp:TextBox ID="TFN2" runat="server" />
  <asp:RadioButtonList ID="RadioButtonList6" runat="server"><asp:ListItem>Yes</asp:ListItem><asp:ListItem>No</asp:ListItem></asp:RadioButtonList>
  <asp:TextBox ID="TFN3" runat="server" />
  <asp:TextBox ID="TFN4" runat="server" />
  <asp:RadioButtonList ID="RadioButtonList5" runat="server"><asp:ListItem>Yes</asp:ListItem><asp:ListItem>No</asp:ListItem></asp:RadioButtonList>
  <asp:TextBox ID="TFN5" runat="server" />
  <asp:TextBox ID="TFN6" runat="server" />
  <asp:TextBox ID="TFN7" runat="server" />
  <asp:CheckBox ID="CheckBox1" runat="server" />
  <asp:TextBox ID="TFN8" runat="server" />
  <asp:TextBox ID="TFN9" runat="server" />
  <asp:Label ID="Label1" runat="server" />
  <asp:RadioButtonList ID="RadioButtonList7" runat="server"><asp:ListItem>Yes</asp:ListItem><asp:ListItem>No</asp:ListItem></asp:RadioButtonList>
  <asp:TextBox ID="TFN10" runat="server" />
  <asp:CheckBox ID="CheckBox2" runat="server" />
  <asp:CheckBox ID="CheckBox3" runat="server" />
  <asp:TextBox ID="TFN11" runat="server" />
  <asp:TextBox ID="TFN12" runat="server" />
  <asp:TextBox ID="TFN13" runat="server" />
  <asp:TextBox ID="TFN14" runat="server" />
  <asp:TextBox ID="TFN15" runat="server" />
  <asp:TextBox ID="TFN16" runat="server" />
  <asp:Label ID="Label2" runat="server" />
  <asp:CheckBox ID="CheckBox4" runat="server" />
  <asp:TextBox ID="TFN17" runat="server" />
  <asp:TextBox ID="TFN18" runat="server" />
  <asp:TextBox ID="TFN19" runat="server" />
  <asp:TextBox ID="TFN20" runat="server" />
  <asp:TextBox ID="TFN21" runat="server" />
  <asp:TextBox ID="TFN22" runat="server" />
  <asp:CheckBox ID="CheckBox5" runat="server" />
  <asp:CheckBox ID="CheckBox6" runat="server" />
  <asp:TextBox ID="TFN23" runat="server" />
  <asp:TextBox ID="TFN24" runat="server" />
  <asp:TextBox ID="TFN25" runat="server" />
</form>
</body>
</html>

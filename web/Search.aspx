<%@ Page Language="C#" Inherits="Search" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<html>
<head runat="server"><title></title></head>
<body>
<form id="form1" runat="server">
  <asp:ScriptManager ID="ScriptManager1" runat="server" />
  <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
    <asp:Label ID="Label1" runat="server" Text="First Name" />
    <asp:TextBox ID="TextBoxfstname" runat="server" />
    <cc1:AutoCompleteExtender ID="TextBoxfstname_AutoCompleteExtender" runat="server" TargetControlID="TextBoxfstname" ServiceMethod="GetFirstNameList" />
    <asp:Label ID="Label2" runat="server" Text="Last Name" />
    <asp:TextBox ID="TextBoxlstname" runat="server" />
    <cc1:AutoCompleteExtender ID="TextBoxlstname_AutoCompleteExtender" runat="server" TargetControlID="TextBoxlstname" ServiceMethod="GetCompletionList2" />
    <asp:Label ID="Label3" runat="server" Text="Rank" />
    <asp:TextBox ID="TextBoxrank" runat="server" />
    <asp:Label ID="Label4" runat="server" Text="Unit" />
    <asp:TextBox ID="TextBoxUnit" runat="server" />
    <asp:Button ID="Button1" runat="server" Text="Search" OnClick="Button1_Click" />
    <asp:Label ID="Label5" runat="server" />
    <asp:GridView ID="GridView1" runat="server" OnRowDataBound="GridView1_RowDataBound" />
  </ContentTemplate></asp:UpdatePanel>
</form>
</body>
</html>

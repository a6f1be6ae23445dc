<%@ Page Language="C#" Inherits="Admin_DratelioClinic_new" %>
<html>
<head runat="server"><title></title></head>
<body>
<form id="form1" runat="server">
  <asp:GridView ID="grdcontent" runat="server" OnRowCreated="grdcontent_RowCreated">
    <Columns>
      <asp:TemplateField>
        <HeaderTemplate><asp:CheckBox ID="CheckBox_Header" runat="server" /></HeaderTemplate>
        <ItemTemplate><asp:CheckBox ID="chkCtrl" runat="server" /></ItemTemplate>
      </asp:TemplateField>
    </Columns>
  </asp:GridView>
  <asp:TextBox ID="txtspace" runat="server" />
  <asp:Button ID="btnprint" runat="server" Text="Print" OnClick="btnprint_Click" />
  <asp:Button ID="btnprint2" runat="server" Text="Print 2" OnClick="btnprint2_Click" />
  <asp:Button ID="btnupdate" runat="server" Text="Dispatch" OnClick="btnupdate_Click" />
  <asp:Button ID="btndelete" runat="server" Text="Reject" OnClick="btndelete_Click" />
  <asp:Label ID="lblmsg" runat="server" />
</form>
</body>
</html>

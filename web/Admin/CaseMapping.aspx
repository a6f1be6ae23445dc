<%@ Page Language="C#" Inherits="Admin_CaseMapping" %>
<html>
<head runat="server"><title></title></head>
<body>
<form id="form1" runat="server">
  <asp:Label ID="lblMasterId" runat="server" />
  <asp:Label ID="lblPhoneNo" runat="server" />
  <asp:Label ID="lblProcessId" runat="server" />
  <asp:Label ID="lblClientName" runat="server" />
  <asp:TextBox ID="SANAssigned_Date" runat="server" />
  <asp:TextBox ID="SANClose_Date" runat="server" />
  <asp:GridView ID="gvDetails" runat="server" AutoGenerateColumns="false" OnRowDataBound="gvDetails_RowDataBound">
    <Columns>
      <asp:TemplateField>
        <HeaderTemplate> <asp:DropDownList ID="User_Id_Header" runat="server" AutoPostBack="true" OnSelectedIndexChanged="User_Id_Header_SelectedIndexChanged" /> </HeaderTemplate>
        <ItemTemplate> <asp:DropDownList ID="User_Id" runat="server" /> </ItemTemplate>
      </asp:TemplateField>
      <asp:TemplateField>
        <ItemTemplate> <asp:DropDownList ID="Input_Id" runat="server" /> </ItemTemplate>
      </asp:TemplateField>
    </Columns>
  </asp:GridView>
  <asp:Button ID="AddNewMapping" runat="server" Text="Add" OnClick="AddNewMapping_Click" />
  <asp:Button ID="btnSave" runat="server" Text="Save" OnClick="btnSave_Click" />
  <asp:Button ID="btnCancel" runat="server" Text="Cancel" OnClick="btnCancel_Click" />
  <asp:Label ID="Show_Error" runat="server" />
</form>
</body>
</html>

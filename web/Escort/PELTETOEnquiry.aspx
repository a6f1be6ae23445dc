<%@ Page Language="C#" Inherits="Escort_PELTETOEnquiry" %>
<html><head runat="server"><title>Enquiry</title></head><body><form id="form1" runat="server">
  <asp:DropDownList ID="ddlState" runat="server" />
  <asp:DropDownList ID="ddlDistt" runat="server" />
  <asp:DropDownList ID="ddlDealer" runat="server" />
  <asp:DropDownList ID="ddlActivityRef" runat="server" />
  <asp:DropDownList ID="ddlActivityDistt" runat="server" />
  <asp:DropDownList ID="ddlTehsil" runat="server" />
  <asp:DropDownList ID="ddlVillage" runat="server" />
  <asp:DropDownList ID="ddlActivity" runat="server" />
  <asp:DropDownList ID="ddlpurpose" runat="server" />
  <asp:DropDownList ID="ddlCompanyExecutive" runat="server" />
  <asp:DropDownList ID="ddlEventDoneBy" runat="server" />
  <asp:DropDownList ID="ddlELModel" runat="server" />
  <asp:DropDownList ID="ddlCompModel" runat="server" />
  <asp:GridView ID="gvRecords" runat="server" AutoGenerateColumns="false" OnRowDataBound="gvRecords_RowDataBound" OnRowDeleting="gvRecords_RowDeleting" OnRowEditing="gvRecords_RowEditing">
    <Columns>
      <asp:TemplateField HeaderText="Phone No"><ItemTemplate> <asp:TextBox ID="Phone_No" runat="server" Text='<%# Eval("Phone_No") %>' /></ItemTemplate></asp:TemplateField>
      <asp:TemplateField HeaderText="Tehsil"><ItemTemplate> <asp:DropDownList ID="Tehsil" runat="server" /></ItemTemplate></asp:TemplateField>
      <asp:TemplateField HeaderText="Village"><ItemTemplate> <asp:DropDownList ID="Village" runat="server" /></ItemTemplate></asp:TemplateField>
      <asp:TemplateField HeaderText="DSE"><ItemTemplate> <asp:DropDownList ID="DSE" runat="server" /></ItemTemplate></asp:TemplateField>
      <asp:TemplateField HeaderText="Interested Model"><ItemTemplate> <asp:DropDownList ID="Intersted_Model" runat="server" /></ItemTemplate></asp:TemplateField>
      <asp:TemplateField HeaderText="Buyer's Profile"><ItemTemplate> <asp:DropDownList ID="Buyers_Profile" runat="server" /></ItemTemplate></asp:TemplateField>
      <asp:TemplateField HeaderText="Y.O.M."><ItemTemplate> <asp:DropDownList ID="Y_O_M" runat="server" /></ItemTemplate></asp:TemplateField>
      <asp:TemplateField HeaderText="Model"><ItemTemplate> <asp:DropDownList ID="Model" runat="server" /></ItemTemplate></asp:TemplateField>
      <asp:CommandField ShowEditButton="true" EditText="Insert" ShowDeleteButton="true" />
    </Columns>
  </asp:GridView>
  <asp:LinkButton ID="LinkButtonAddLink" runat="server" Text="Add" OnClick="LinkButtonAddLink_Click" />
  <asp:Button ID="Save" runat="server" Text="Save" OnClick="Save_Click" />
  <asp:Label ID="lblMsg" runat="server" />
</form></body></html>

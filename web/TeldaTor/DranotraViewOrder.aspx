<%@ Page Language="C#" Inherits="TeldaTor_DranotraViewOrder" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<html><body><form id="form1" runat="server">
  <asp:ScriptManager ID="ScriptManager1" runat="server" />
  <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
  <cc1:TabContainer ID="TabContainer1" runat="server" AutoPostBack="true" OnActiveTabChanged="TabContainer1_ActiveTabChanged">
    <cc1:TabPanel ID="TabPanel1" runat="server" HeaderText="Order"><ContentTemplate>
      <asp:Label ID="lblMode" runat="server" Visible="false" />
      <asp:Label ID="lblOrderID" runat="server" /> <asp:Label ID="lblOrderNo" runat="server" />
      <asp:DropDownList ID="ddlState_Name" runat="server" />
      <asp:CheckBox ID="IsCancel" runat="server" Text="Cancel" />
      <asp:Label ID="lblCustomerID" runat="server" /> <asp:Label ID="lblTotalAmt" runat="server" />
      <asp:Button ID="btnSave" runat="server" Text="Save" OnClick="btnSave_Click" />
      <asp:Button ID="btnCancel" runat="server" Text="Cancel" OnClick="btnCancel_Click" />
      <asp:Label ID="lblMsg" runat="server" />
      <asp:GridView ID="gvItem" runat="server" AutoGenerateColumns="false" OnRowDataBound="gvItem_RowDataBound" OnRowEditing="gvItem_RowEditing" OnRowDeleting="gvItem_RowDeleting">
      <Columns>
        <asp:TemplateField HeaderText="Brand Name"><ItemTemplate> <asp:DropDownList ID="Brand_Name" runat="server" AutoPostBack="true" ToolTip='<%# Container.DataItemIndex %>' OnSelectedIndexChanged="Item_Name_SelectedIndexChanged" /></ItemTemplate></asp:TemplateField>
        <asp:TemplateField HeaderText="Category Name"><ItemTemplate> <asp:DropDownList ID="Category_Name" runat="server" AutoPostBack="true" ToolTip='<%# Container.DataItemIndex %>' OnSelectedIndexChanged="Item_Name_SelectedIndexChanged" /></ItemTemplate></asp:TemplateField>
        <asp:TemplateField HeaderText="Subsegment"><ItemTemplate> <asp:DropDownList ID="Subsegment" runat="server" AutoPostBack="true" ToolTip='<%# Container.DataItemIndex %>' OnSelectedIndexChanged="Item_Name_SelectedIndexChanged" /></ItemTemplate></asp:TemplateField>
        <asp:TemplateField HeaderText="Specification"><ItemTemplate> <asp:DropDownList ID="Specification" runat="server" AutoPostBack="true" ToolTip='<%# Container.DataItemIndex %>' OnSelectedIndexChanged="Item_Name_SelectedIndexChanged" /></ItemTemplate></asp:TemplateField>
        <asp:TemplateField HeaderText="Size"><ItemTemplate> <asp:DropDownList ID="Size" runat="server" AutoPostBack="true" ToolTip='<%# Container.DataItemIndex %>' OnSelectedIndexChanged="Item_Name_SelectedIndexChanged" /></ItemTemplate></asp:TemplateField>
        <asp:TemplateField HeaderText="Item Name"><ItemTemplate> <asp:DropDownList ID="Item_Name" runat="server" AutoPostBack="true" ToolTip='<%# Container.DataItemIndex %>' OnSelectedIndexChanged="Item_Name_SelectedIndexChanged" /></ItemTemplate></asp:TemplateField>
        <asp:TemplateField HeaderText="MRP"><ItemTemplate> <asp:TextBox ID="MRP" runat="server" Text='<%# Eval("MRP") %>' /></ItemTemplate></asp:TemplateField>
        <asp:TemplateField HeaderText="QOH"><ItemTemplate> <asp:TextBox ID="QOH" runat="server" Text='<%# Eval("QOH") %>' /></ItemTemplate></asp:TemplateField>
        <asp:TemplateField HeaderText="QTY"><ItemTemplate> <asp:TextBox ID="QTY" runat="server" Text='<%# Eval("QTY") %>' AutoPostBack="true" ToolTip='<%# Container.DataItemIndex %>' OnTextChanged="QTY_TextChanged" /></ItemTemplate></asp:TemplateField>
        <asp:TemplateField HeaderText="Scheme Applicable"><ItemTemplate> <asp:TextBox ID="Scheme_Applicable" runat="server" Text='<%# Eval("Scheme_Applicable") %>' /></ItemTemplate></asp:TemplateField>
        <asp:TemplateField HeaderText="Scheme Applied"><ItemTemplate> <asp:TextBox ID="Scheme_Applied" runat="server" Text='<%# Eval("Scheme_Applied") %>' /></ItemTemplate></asp:TemplateField>
        <asp:TemplateField HeaderText="Rate After Discount"><ItemTemplate> <asp:TextBox ID="Rate_After_Discount" runat="server" Text='<%# Eval("Rate_After_Discount") %>' /></ItemTemplate></asp:TemplateField>
        <asp:TemplateField HeaderText="Item Total Amt"><ItemTemplate> <asp:TextBox ID="Item_Total_Amt" runat="server" Text='<%# Eval("Item_Total_Amt") %>' /></ItemTemplate></asp:TemplateField>
        <asp:TemplateField><ItemTemplate> <asp:LinkButton ID="lnkInsert" runat="server" CommandName="Edit" Text="Insert" /> <asp:LinkButton ID="lnkDelete" runat="server" CommandName="Delete" Text="Delete" /></ItemTemplate></asp:TemplateField>
      </Columns>
      </asp:GridView>
      <asp:LinkButton ID="lnkAddmore" runat="server" Text="Add more" OnClick="lnkAddmore_Click" />
    </ContentTemplate></cc1:TabPanel>
    <cc1:TabPanel ID="TabPanel2" runat="server" HeaderText="Orders"><ContentTemplate>
      <asp:GridView ID="GridView2" runat="server">
        <Columns><asp:TemplateField><ItemTemplate><asp:LinkButton ID="lnkEdit" runat="server" Text="Edit" CommandArgument='<%# Eval("Order_Id") %>' OnClick="lnkEdit_Click" /></ItemTemplate></asp:TemplateField></Columns>
      </asp:GridView>
    </ContentTemplate></cc1:TabPanel>
  </cc1:TabContainer>
  </ContentTemplate></asp:UpdatePanel>
</form></body></html>

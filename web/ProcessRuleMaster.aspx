<%@ Page Language="C#" Inherits="ProcessRuleMaster" MasterPageFile="~/Administrator/MasterPage.master" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
  <asp:ImageButton ID="imgBtnAdd" runat="server" OnClick="imgBtnAdd_Click" />
  <asp:ImageButton ID="imgBtnSave" runat="server" OnClick="imgBtnSave_Click" />
  <asp:ImageButton ID="imgBtnCancel" runat="server" OnClick="imgBtnCancel_Click" />
  <asp:ImageButton ID="imgBtnDelete" runat="server" OnClick="imgBtnDelete_Click" />
  <asp:ImageButton ID="imgBtnFirst" runat="server" OnClick="imgBtnFirst_Click" />
  <asp:ImageButton ID="imgBtnPrevious" runat="server" OnClick="imgBtnPrevious_Click" />
  <asp:ImageButton ID="imgBtnNext" runat="server" OnClick="imgBtnNext_Click" />
  <asp:ImageButton ID="imgBtnLast" runat="server" OnClick="imgBtnLast_Click" />
  <asp:Button ID="btnCopy" runat="server" Text="Copy" OnClick="btnCopy_Click" />
  <asp:Button ID="btnMasterFields" runat="server" Text="Master Fields" OnClick="btnMasterFields_Click" />
  <asp:Button ID="btnLogFields" runat="server" Text="Log Fields" OnClick="btnLogFields_Click" />
  <cc1:TabContainer ID="TabContainer1" runat="server" OnActiveTabChanged="TabContainer1_ActiveTabChanged">
    <cc1:TabPanel ID="TabPanel1" runat="server" HeaderText="Process Rule"><ContentTemplate>
      <asp:DropDownList ID="ddlProcessName" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlProcessName_SelectedIndexChanged" />
    </ContentTemplate></cc1:TabPanel>
    <cc1:TabPanel ID="TabPanel2" runat="server" HeaderText="Fields"><ContentTemplate>
      <asp:GridView ID="gvDetails" runat="server" AutoGenerateColumns="false" OnRowDataBound="gvDetails_RowDataBound" OnRowEditing="gvDetails_RowEditing" OnRowDeleting="gvDetails_RowDeleting">
        <Columns>
          <asp:TemplateField><ItemTemplate> <asp:DropDownList ID="Field_Name" runat="server" /></ItemTemplate></asp:TemplateField>
          <asp:TemplateField><ItemTemplate> <asp:TextBox ID="Field_Formula" runat="server" Text='<%# Eval("Field_Formula") %>' /></ItemTemplate></asp:TemplateField>
          <asp:TemplateField><ItemTemplate> <asp:TextBox ID="Display_Name" runat="server" Text='<%# Eval("Display_Name") %>' /></ItemTemplate></asp:TemplateField>
          <asp:TemplateField><ItemTemplate> <asp:DropDownList ID="Function_Name" runat="server"><asp:ListItem Value="0">--Select--</asp:ListItem><asp:ListItem>Sum</asp:ListItem><asp:ListItem>Count</asp:ListItem><asp:ListItem>Avg</asp:ListItem><asp:ListItem>Min</asp:ListItem><asp:ListItem>Max</asp:ListItem></asp:DropDownList></ItemTemplate></asp:TemplateField>
          <asp:TemplateField><ItemTemplate> <asp:TextBox ID="Field_Type" runat="server" Text='<%# Eval("Field_Type") %>' /></ItemTemplate></asp:TemplateField>
          <asp:TemplateField><ItemTemplate> <asp:CheckBox ID="Order_By" runat="server" Checked='<%# Convert.ToString(Eval("Order_By")) == "True" %>' /></ItemTemplate></asp:TemplateField>
          <asp:TemplateField><ItemTemplate> <asp:TextBox ID="Criteria" runat="server" Text='<%# Eval("Criteria") %>' /></ItemTemplate></asp:TemplateField>
          <asp:TemplateField><ItemTemplate> <asp:CheckBox ID="Group_By" runat="server" Checked='<%# Convert.ToString(Eval("Group_By")) == "True" %>' /></ItemTemplate></asp:TemplateField>
          <asp:TemplateField><ItemTemplate> <asp:DropDownList ID="Grand_Total" runat="server"><asp:ListItem></asp:ListItem><asp:ListItem>Sum</asp:ListItem><asp:ListItem>Count</asp:ListItem></asp:DropDownList></ItemTemplate></asp:TemplateField>
          <asp:TemplateField><ItemTemplate> <asp:CheckBox ID="Visible_Field" runat="server" Checked='<%# Convert.ToString(Eval("Visible_Field")) == "True" %>' /></ItemTemplate></asp:TemplateField>
          <asp:TemplateField><ItemTemplate> <asp:LinkButton ID="lnkUp" runat="server" Text="UP" CommandArgument='<%# Eval("Order_No") %>' OnClick="lnkUpDownMaster_Click" /> <asp:LinkButton ID="lnkDown" runat="server" Text="DOWN" CommandArgument='<%# Eval("Order_No") %>' OnClick="lnkUpDownMaster_Click" /></ItemTemplate></asp:TemplateField>
          <asp:TemplateField><ItemTemplate> <asp:LinkButton ID="lnkInsert" runat="server" CommandName="Edit" Text="Insert" /> <asp:LinkButton ID="lnkDelete" runat="server" CommandName="Delete" Text="Delete" /></ItemTemplate></asp:TemplateField>
        </Columns>
      </asp:GridView>
      <asp:LinkButton ID="LinkButtonAddLink" runat="server" Text="Add Field" OnClick="LinkButtonAddLink_Click" />
    </ContentTemplate></cc1:TabPanel>
    <cc1:TabPanel ID="TabPanel3" runat="server" HeaderText="Search"><ContentTemplate>
      <asp:DropDownList ID="ddSearch" runat="server"><asp:ListItem>--Select--</asp:ListItem><asp:ListItem Value="sReport_Name">Report Name</asp:ListItem><asp:ListItem Value="sProcess_Name">Process</asp:ListItem></asp:DropDownList>
      <asp:DropDownList ID="Search_Opr1" runat="server"><asp:ListItem>=</asp:ListItem><asp:ListItem>Start With</asp:ListItem><asp:ListItem>End With</asp:ListItem><asp:ListItem>Like</asp:ListItem></asp:DropDownList>
      <asp:TextBox ID="txtSearch" runat="server" />
      <asp:RadioButtonList ID="RadioButtonList1" runat="server"><asp:ListItem Value=" AND " Selected="True">And</asp:ListItem><asp:ListItem Value=" OR ">Or</asp:ListItem></asp:RadioButtonList>
      <asp:DropDownList ID="ddSearch1" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddSearch1_SelectedIndexChanged"><asp:ListItem>--Select--</asp:ListItem><asp:ListItem Value="sReport_Name">Report Name</asp:ListItem><asp:ListItem Value="sProcess_Name">Process</asp:ListItem></asp:DropDownList>
      <asp:DropDownList ID="Search_Opr2" runat="server"><asp:ListItem>=</asp:ListItem><asp:ListItem>Start With</asp:ListItem><asp:ListItem>End With</asp:ListItem><asp:ListItem>Like</asp:ListItem></asp:DropDownList>
      <asp:TextBox ID="txtSearch1" runat="server" />
      <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="txtSearch1" Enabled="false" ValidationGroup="Search" />
      <asp:Button ID="BtnSearch" runat="server" Text="Search" OnClick="BtnSearch_Click" ValidationGroup="Search" />
      <asp:ImageButton ID="printButton" runat="server" OnClick="printButton_Click" />
      <asp:ImageButton ID="printExcel" runat="server" OnClick="printExcel_Click" />
      <asp:ImageButton ID="printWord" runat="server" OnClick="printWord_Click" />
      <asp:DataGrid ID="dgvSearchGrid" runat="server" OnItemCommand="dgvSearchGrid_ItemCommand">
        <Columns><asp:ButtonColumn CommandName="Edit" Text="Edit" /></Columns>
      </asp:DataGrid>
    </ContentTemplate></cc1:TabPanel>
  </cc1:TabContainer>
  <asp:Label ID="lblCurrentPosition" runat="server" Text="1" Visible="false" />
  <asp:Label ID="lblRowId" runat="server" Text="0" Visible="false" />
  <asp:Label ID="lblMode" runat="server" Text="Edit" Visible="false" />
  <asp:Label ID="lblAddRight" runat="server" Visible="false" />
  <asp:Label ID="lblEditRight" runat="server" Visible="false" />
  <asp:Label ID="lblDelRight" runat="server" Visible="false" />
  <asp:Label ID="lblReportId" runat="server" Visible="false" />
</asp:Content>

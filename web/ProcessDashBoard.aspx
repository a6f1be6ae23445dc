<%@ Page Language="C#" Inherits="ProcessDashBoard" MasterPageFile="~/Administrator/MasterPage.master" %>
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
  <cc1:TabContainer ID="TabContainer1" runat="server" OnActiveTabChanged="TabContainer1_ActiveTabChanged">
    <cc1:TabPanel ID="TabPanel1" runat="server" HeaderText="Dashboard"><ContentTemplate>
      <asp:DropDownList ID="ddlProcessName" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlProcessName_SelectedIndexChanged" />
      <asp:HyperLink ID="ExternalLinkProcessName" runat="server" Text="Process" />
      <asp:DropDownList ID="ddlInput_Id" runat="server" />
      <asp:TextBox ID="Dashboard_Name" runat="server" />
      <asp:TextBox ID="Refresh_Interval" runat="server" />
      <asp:TextBox ID="Dashboard_Remarks" runat="server" />
      <asp:TextBox ID="Dashboard_Query" runat="server" TextMode="MultiLine" />
      <asp:CheckBox ID="IsEditable" runat="server" />
      <asp:CheckBox ID="Only_Last_Call_Log" runat="server" />
      <asp:CheckBox ID="Show_In_New_Window" runat="server" />
      <asp:CheckBox ID="Auto_Popup" runat="server" />
    </ContentTemplate></cc1:TabPanel>
    <cc1:TabPanel ID="TabPanel2" runat="server" HeaderText="Fields"><ContentTemplate>
      <asp:GridView ID="gvDetails" runat="server" AutoGenerateColumns="false" OnRowDataBound="gvDetails_RowDataBound" OnRowEditing="gvDetails_RowEditing" OnRowDeleting="gvDetails_RowDeleting">
        <Columns>
          <asp:TemplateField><ItemTemplate> <asp:DropDownList ID="Field_Name" runat="server" AutoPostBack="true" OnSelectedIndexChanged="Field_Name_SelectedIndexChanged" /></ItemTemplate></asp:TemplateField>
          <asp:TemplateField><ItemTemplate> <asp:TextBox ID="Field_Formula" runat="server" Text='<%# Eval("Field_Formula") %>' /></ItemTemplate></asp:TemplateField>
          <asp:TemplateField><ItemTemplate> <asp:TextBox ID="Display_Name" runat="server" Text='<%# Eval("Display_Name") %>' /></ItemTemplate></asp:TemplateField>
          <asp:TemplateField><ItemTemplate> <asp:DropDownList ID="Function_Name" runat="server"><asp:ListItem Value="0">--Select--</asp:ListItem><asp:ListItem>Sum</asp:ListItem><asp:ListItem>Count</asp:ListItem><asp:ListItem>Avg</asp:ListItem><asp:ListItem>Min</asp:ListItem><asp:ListItem>Max</asp:ListItem></asp:DropDownList></ItemTemplate></asp:TemplateField>
          <asp:TemplateField><ItemTemplate> <asp:TextBox ID="Field_Type" runat="server" Text='<%# Eval("Field_Type") %>' /></ItemTemplate></asp:TemplateField>
          <asp:TemplateField><ItemTemplate> <asp:CheckBox ID="Order_By" runat="server" Checked='<%# Convert.ToString(Eval("Order_By")) == "True" %>' /></ItemTemplate></asp:TemplateField>
          <asp:TemplateField><ItemTemplate> <asp:TextBox ID="Criteria" runat="server" Text='<%# Eval("Criteria") %>' /></ItemTemplate></asp:TemplateField>
          <asp:TemplateField><ItemTemplate> <asp:CheckBox ID="Visible_Field" runat="server" Checked='<%# Convert.ToString(Eval("Visible_Field")) == "True" %>' /></ItemTemplate></asp:TemplateField>
          <asp:TemplateField><ItemTemplate> <asp:LinkButton ID="lnkUp" runat="server" Text="UP" CommandArgument='<%# Eval("Order_No") %>' OnClick="lnkUpDownMaster_Click" /> <asp:LinkButton ID="lnkDown" runat="server" Text="DOWN" CommandArgument='<%# Eval("Order_No") %>' OnClick="lnkUpDownMaster_Click" /></ItemTemplate></asp:TemplateField>
          <asp:TemplateField><ItemTemplate> <asp:LinkButton ID="lnkInsert" runat="server" CommandName="Edit" Text="Insert" /> <asp:LinkButton ID="lnkDelete" runat="server" CommandName="Delete" Text="Delete" /></ItemTemplate></asp:TemplateField>
        </Columns>
      </asp:GridView>
      <asp:LinkButton ID="LinkButtonAddLink" runat="server" Text="Add Field" OnClick="LinkButtonAddLink_Click" />
    </ContentTemplate></cc1:TabPanel>
    <cc1:TabPanel ID="TabPanel3" runat="server" HeaderText="Search Fields"><ContentTemplate>
      <asp:GridView ID="gvSearchFields" runat="server" AutoGenerateColumns="false" OnRowDataBound="gvSearchFields_RowDataBound" OnRowEditing="gvSearchFields_RowEditing" OnRowDeleting="gvSearchFields_RowDeleting">
        <Columns>
          <asp:TemplateField><ItemTemplate> <asp:DropDownList ID="Field_Name" runat="server" /></ItemTemplate></asp:TemplateField>
          <asp:TemplateField><ItemTemplate> <asp:TextBox ID="Display_Field" runat="server" Text='<%# Eval("Display_Field") %>' /></ItemTemplate></asp:TemplateField>
          <asp:TemplateField><ItemTemplate> <asp:DropDownList ID="Field_Type" runat="server"><asp:ListItem>varchar</asp:ListItem><asp:ListItem>int</asp:ListItem><asp:ListItem>datetime</asp:ListItem><asp:ListItem>bit</asp:ListItem></asp:DropDownList></ItemTemplate></asp:TemplateField>
          <asp:TemplateField><ItemTemplate> <asp:DropDownList ID="Control_Type" runat="server"><asp:ListItem>TextBox</asp:ListItem><asp:ListItem>DropDownList</asp:ListItem><asp:ListItem>CheckBox</asp:ListItem></asp:DropDownList></ItemTemplate></asp:TemplateField>
          <asp:TemplateField><ItemTemplate> <asp:TextBox ID="Combo_Value" runat="server" Text='<%# Eval("Combo_Value") %>' /></ItemTemplate></asp:TemplateField>
          <asp:TemplateField><ItemTemplate> <asp:TextBox ID="Default_Value" runat="server" Text='<%# Eval("Default_Value") %>' /></ItemTemplate></asp:TemplateField>
          <asp:TemplateField><ItemTemplate> <asp:DropDownList ID="Default_Operator" runat="server"><asp:ListItem>=</asp:ListItem><asp:ListItem>Like</asp:ListItem><asp:ListItem Text="&gt;=" /><asp:ListItem Text="&lt;=" /></asp:DropDownList></ItemTemplate></asp:TemplateField>
          <asp:TemplateField><ItemTemplate> <asp:CheckBox ID="Allow_Null" runat="server" Checked='<%# Convert.ToString(Eval("Allow_Null")) == "True" %>' /></ItemTemplate></asp:TemplateField>
          <asp:TemplateField><ItemTemplate> <asp:CheckBox ID="By_Other_DB" runat="server" Checked='<%# Convert.ToString(Eval("By_Other_DB")) == "True" %>' /></ItemTemplate></asp:TemplateField>
          <asp:TemplateField><ItemTemplate> <asp:TextBox ID="Formula" runat="server" Text='<%# Eval("Formula") %>' /></ItemTemplate></asp:TemplateField>
          <asp:TemplateField><ItemTemplate> <asp:LinkButton ID="lnkInsert" runat="server" CommandName="Edit" Text="Insert" /> <asp:LinkButton ID="lnkDelete" runat="server" CommandName="Delete" Text="Delete" /></ItemTemplate></asp:TemplateField>
        </Columns>
      </asp:GridView>
      <asp:LinkButton ID="LinkButtonAddField" runat="server" Text="Add Search Field" OnClick="LinkButtonAddField_Click" />
    </ContentTemplate></cc1:TabPanel>
    <cc1:TabPanel ID="TabPanel4" runat="server" HeaderText="Users"><ContentTemplate>
      <asp:CheckBox ID="chkSelectAll" runat="server" AutoPostBack="true" OnCheckedChanged="chkSelectAll_CheckedChanged" />
      <asp:DataList ID="dlUsers" runat="server">
        <ItemTemplate><asp:CheckBox ID="User_Name" runat="server" Text='<%# Eval("User_Name") %>' ToolTip='<%# Eval("User_Id") %>' Checked='<%# Convert.ToString(Eval("IsChecked")) == "True" %>' /></ItemTemplate>
      </asp:DataList>
    </ContentTemplate></cc1:TabPanel>
    <cc1:TabPanel ID="TabPanel5" runat="server" HeaderText="Search"><ContentTemplate>
      <asp:DropDownList ID="ddSearch" runat="server"><asp:ListItem>--Select--</asp:ListItem><asp:ListItem Value="sDashboard_Name">Dashboard Name</asp:ListItem><asp:ListItem Value="sProcess_Name">Process</asp:ListItem></asp:DropDownList>
      <asp:DropDownList ID="Search_Opr1" runat="server"><asp:ListItem>=</asp:ListItem><asp:ListItem>Start With</asp:ListItem><asp:ListItem>End With</asp:ListItem><asp:ListItem>Like</asp:ListItem></asp:DropDownList>
      <asp:TextBox ID="txtSearch" runat="server" />
      <asp:RadioButtonList ID="RadioButtonList1" runat="server"><asp:ListItem Value=" AND " Selected="True">And</asp:ListItem><asp:ListItem Value=" OR ">Or</asp:ListItem></asp:RadioButtonList>
      <asp:DropDownList ID="ddSearch1" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddSearch1_SelectedIndexChanged"><asp:ListItem>--Select--</asp:ListItem><asp:ListItem Value="sDashboard_Name">Dashboard Name</asp:ListItem><asp:ListItem Value="sProcess_Name">Process</asp:ListItem></asp:DropDownList>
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
  <asp:Label ID="lblDashboardId" runat="server" Visible="false" />
</asp:Content>

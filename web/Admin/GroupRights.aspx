<%@ Page Language="C#" MasterPageFile="~/Administrator/MasterPage.master" Inherits="Admin_GroupRights" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<asp:UpdatePanel ID="UpdatePanel2" runat="server"><ContentTemplate>
    <asp:ImageButton ID="imgBtnAdd" runat="server" OnClick="imgBtnAdd_Click" CausesValidation="false" />
    <asp:ImageButton ID="imgBtnSave" runat="server" OnClick="imgBtnSave_Click" />
    <asp:ImageButton ID="imgBtnCancel" runat="server" OnClick="imgBtnCancel_Click" CausesValidation="false" />
    <asp:ImageButton ID="imgBtnDelete" runat="server" OnClick="imgBtnDelete_Click" CausesValidation="false" />
    <asp:ImageButton ID="imgBtnFirst" runat="server" OnClick="imgBtnFirst_Click" CausesValidation="false" />
    <asp:ImageButton ID="imgBtnPrevious" runat="server" OnClick="imgBtnPrevious_Click" CausesValidation="false" />
    <asp:ImageButton ID="imgBtnNext" runat="server" OnClick="imgBtnNext_Click" CausesValidation="false" />
    <asp:ImageButton ID="imgBtnLast" runat="server" OnClick="imgBtnLast_Click" CausesValidation="false" />
    <asp:ImageButton ID="ImageButton1" runat="server" CausesValidation="false" />
    <asp:Panel ID="Panel2" runat="server">
    <asp:DropDownList ID="ddSearch" runat="server"><asp:ListItem>--Select--</asp:ListItem><asp:ListItem Value="sGroup_Name">Group Name</asp:ListItem></asp:DropDownList>
    <asp:DropDownList ID="Search_Opr1" runat="server"><asp:ListItem>Like</asp:ListItem><asp:ListItem>Start With</asp:ListItem><asp:ListItem>End With</asp:ListItem><asp:ListItem>=</asp:ListItem></asp:DropDownList>
    <asp:TextBox ID="txtSearch" runat="server" />
    <asp:RadioButtonList ID="RadioButtonList1" runat="server"><asp:ListItem Selected="True">AND</asp:ListItem><asp:ListItem>OR</asp:ListItem></asp:RadioButtonList>
    <asp:DropDownList ID="ddSearch1" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddSearch1_SelectedIndexChanged"><asp:ListItem>--Select--</asp:ListItem><asp:ListItem Value="sGroup_Name">Group Name</asp:ListItem></asp:DropDownList>
    <asp:DropDownList ID="Search_Opr2" runat="server"><asp:ListItem>Like</asp:ListItem><asp:ListItem>Start With</asp:ListItem><asp:ListItem>End With</asp:ListItem><asp:ListItem>=</asp:ListItem></asp:DropDownList>
    <asp:TextBox ID="txtSearch1" runat="server" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="txtSearch1" Enabled="false" ValidationGroup="search" />
    <asp:Button ID="BtnSearch" runat="server" Text="Search" ValidationGroup="search" OnClick="BtnSearch_Click" />
    </asp:Panel>
    <cc1:CollapsiblePanelExtender ID="CollapsiblePanelExtender1" runat="server" TargetControlID="Panel2" />
        <cc1:TabContainer ID="TabContainer1" runat="server" AutoPostBack="true" OnActiveTabChanged="TabContainer1_ActiveTabChanged">
      <cc1:TabPanel ID="TabPanel1" runat="server" HeaderText="Group"><ContentTemplate>
        Group <asp:TextBox ID="User_Group" runat="server" />
        <asp:Button ID="btnCopy" runat="server" Text="Copy Group" OnClick="btnCopy_Click" CausesValidation="false" />
        <asp:CheckBox ID="Copy_Group" runat="server" Visible="false" />
        <asp:Label ID="lblGroupId" runat="server" Text="-1" Visible="false" />
        Dashboard <asp:DropDownList ID="Default_Deshboard" runat="server" />
        Call log report days <asp:TextBox ID="CallLogReport_Days" runat="server" />
        <asp:CheckBox ID="Edit_Calllog" runat="server" Text="Edit call log" />
        <asp:CheckBox ID="chk_Disable_field_Selection" runat="server" Text="Disable field selection" />
      </ContentTemplate></cc1:TabPanel>
<cc1:TabPanel ID="TabPanel3" runat="server" HeaderText="User Rights"><ContentTemplate>
        <asp:CheckBox ID="chk_User_RightFullControl" runat="server" Text="Full control" AutoPostBack="true" OnCheckedChanged="chk_User_RightFullControl_CheckedChanged" />
        <asp:Panel ID="Panel1" runat="server">
        <asp:GridView ID="gvUserRights" runat="server" AutoGenerateColumns="false">
        <Columns>
        <asp:TemplateField><ItemTemplate> <asp:TextBox ID="Form_Id" runat="server" Text='<%# Eval("Form_Id") %>' Visible="false" /></ItemTemplate></asp:TemplateField>
        <asp:TemplateField HeaderText="Form"><ItemTemplate> <asp:TextBox ID="Form_Desc" runat="server" Text='<%# Eval("Form_Desc") %>' ReadOnly="true" /></ItemTemplate></asp:TemplateField>
        <asp:TemplateField><HeaderTemplate><asp:CheckBox ID="chkOpenUserAll" runat="server" Text="Open" AutoPostBack="true" OnCheckedChanged="chkOpenUserAll_CheckedChanged" /></HeaderTemplate><ItemTemplate> <asp:CheckBox ID="Form_Open" runat="server" Checked='<%# FunctionClassObj.StringToBoolean(Eval("Form_Open")) %>' OnCheckedChanged="Form_OpenUserRights_CheckedChanged" /></ItemTemplate></asp:TemplateField>
        <asp:TemplateField><HeaderTemplate><asp:CheckBox ID="chkInsertUserAll" runat="server" Text="Insert" AutoPostBack="true" OnCheckedChanged="chkInsertUserAll_CheckedChanged" /></HeaderTemplate><ItemTemplate> <asp:CheckBox ID="Form_Insert" runat="server" Checked='<%# FunctionClassObj.StringToBoolean(Eval("Form_Insert")) %>' OnCheckedChanged="Form_InsertUserRights_CheckedChanged" /></ItemTemplate></asp:TemplateField>
        <asp:TemplateField><HeaderTemplate><asp:CheckBox ID="chkUpdateUserAll" runat="server" Text="Update" AutoPostBack="true" OnCheckedChanged="chkUpdateUserAll_CheckedChanged" /></HeaderTemplate><ItemTemplate> <asp:CheckBox ID="Form_Update" runat="server" Checked='<%# FunctionClassObj.StringToBoolean(Eval("Form_Update")) %>' OnCheckedChanged="Form_Update_CheckedChanged" /></ItemTemplate></asp:TemplateField>
        <asp:TemplateField><HeaderTemplate><asp:CheckBox ID="chkDeleteUserAll" runat="server" Text="Delete" AutoPostBack="true" OnCheckedChanged="chkDeleteUserAll_CheckedChanged" /></HeaderTemplate><ItemTemplate> <asp:CheckBox ID="Form_Delete" runat="server" Checked='<%# FunctionClassObj.StringToBoolean(Eval("Form_Delete")) %>' OnCheckedChanged="Form_Delete_CheckedChanged" /></ItemTemplate></asp:TemplateField>
        </Columns>
        </asp:GridView>
        </asp:Panel>
      </ContentTemplate></cc1:TabPanel>
      <cc1:TabPanel ID="TabPanel4" runat="server" HeaderText="Process Rights"><ContentTemplate>
        <asp:CheckBox ID="chkSelectAll" runat="server" Text="All" AutoPostBack="true" OnCheckedChanged="chkSelectAll_CheckedChanged" />
        <asp:Panel ID="Panel3" runat="server">
        <asp:GridView ID="gvRights" runat="server" AutoGenerateColumns="false">
        <Columns>
        <asp:TemplateField><ItemTemplate> <asp:TextBox ID="Process_Id" runat="server" Text='<%# Eval("Process_Id") %>' Visible="false" /></ItemTemplate></asp:TemplateField>
        <asp:TemplateField HeaderText="Process"><ItemTemplate> <asp:TextBox ID="Process_Name" runat="server" Text='<%# Eval("Process_Name") %>' ReadOnly="true" /></ItemTemplate></asp:TemplateField>
        <asp:TemplateField><HeaderTemplate><asp:CheckBox ID="chkViewAll" runat="server" Text="View Process" AutoPostBack="true" OnCheckedChanged="chkOpenAll_CheckedChanged" /></HeaderTemplate><ItemTemplate> <asp:CheckBox ID="View_Process" runat="server" Checked='<%# FunctionClassObj.StringToBoolean(Eval("View_Process")) %>' OnCheckedChanged="Form_Open_CheckedChanged" /></ItemTemplate></asp:TemplateField>
        <asp:TemplateField><HeaderTemplate><asp:CheckBox ID="chkViewReportAll" runat="server" Text="View Report" AutoPostBack="true" OnCheckedChanged="chkInsertAll_CheckedChanged" /></HeaderTemplate><ItemTemplate> <asp:CheckBox ID="View_Report" runat="server" Checked='<%# FunctionClassObj.StringToBoolean(Eval("View_Report")) %>' OnCheckedChanged="CheckBox1_CheckedChanged" /></ItemTemplate></asp:TemplateField>
        <asp:TemplateField><HeaderTemplate><asp:CheckBox ID="chkImportDataAll" runat="server" Text="Import Data" AutoPostBack="true" OnCheckedChanged="chkUpdateAll_CheckedChanged" /></HeaderTemplate><ItemTemplate> <asp:CheckBox ID="Import_Data" runat="server" Checked='<%# FunctionClassObj.StringToBoolean(Eval("Import_Data")) %>' OnCheckedChanged="CheckBox2_CheckedChanged" /></ItemTemplate></asp:TemplateField>
        <asp:TemplateField><HeaderTemplate><asp:CheckBox ID="chkExportDataAll" runat="server" Text="Export Data" AutoPostBack="true" OnCheckedChanged="chkDeleteAll_CheckedChanged" /></HeaderTemplate><ItemTemplate> <asp:CheckBox ID="Export_Data" runat="server" Checked='<%# FunctionClassObj.StringToBoolean(Eval("Export_Data")) %>' OnCheckedChanged="CheckBox3_CheckedChanged" /></ItemTemplate></asp:TemplateField>
        </Columns>
        </asp:GridView>
        </asp:Panel>
      </ContentTemplate></cc1:TabPanel>
      <cc1:TabPanel ID="TabPanel5" runat="server" HeaderText="Report Rights"><ContentTemplate>
        <asp:Panel ID="Panel4" runat="server">
        <asp:GridView ID="gvDetails1" runat="server" AutoGenerateColumns="false" OnRowDataBound="gvDetails1_RowDataBound" OnRowDeleting="gvDetails1_RowDeleting" OnRowEditing="gvDetails1_RowEditing">
        <Columns>
        <asp:TemplateField HeaderText="Report"><ItemTemplate> <asp:DropDownList ID="Report_Id" runat="server" /></ItemTemplate></asp:TemplateField>
        <asp:TemplateField HeaderText="Days"><ItemTemplate> <asp:TextBox ID="Report_Days_From" runat="server" Text='<%# Eval("Report_Days_From") %>' /></ItemTemplate></asp:TemplateField>
        <asp:TemplateField><ItemTemplate> <asp:LinkButton runat="server" CommandName="Edit" Text="Insert" CausesValidation="false" /> <asp:LinkButton runat="server" CommandName="Delete" Text="Delete" CausesValidation="false" /></ItemTemplate></asp:TemplateField>
        </Columns>
        </asp:GridView>
        <asp:LinkButton ID="LinkButtonAddLink1" runat="server" Text="Add Report" OnClick="LinkButtonAddLink1_Click" CausesValidation="false" />
        </asp:Panel>
      </ContentTemplate></cc1:TabPanel>
            <cc1:TabPanel ID="TabPanel6" runat="server" HeaderText="Screen Rights"><ContentTemplate>
        <asp:GridView ID="gvScreen" runat="server" AutoGenerateColumns="false" OnRowDataBound="gvScreen_RowDataBound" OnRowDeleting="gvScreen_RowDeleting" OnRowEditing="gvScreen_RowEditing">
        <Columns>
        <asp:TemplateField HeaderText="Screen"><ItemTemplate> <asp:DropDownList ID="Input_Id" runat="server" /></ItemTemplate></asp:TemplateField>
        <asp:TemplateField><ItemTemplate> <asp:LinkButton runat="server" CommandName="Edit" Text="Insert" CausesValidation="false" /> <asp:LinkButton runat="server" CommandName="Delete" Text="Delete" CausesValidation="false" /></ItemTemplate></asp:TemplateField>
        </Columns>
        </asp:GridView>
        <asp:LinkButton ID="LinkButtonScreen" runat="server" Text="Add Screen" OnClick="LinkButtonScreen_Click" CausesValidation="false" />
      </ContentTemplate></cc1:TabPanel>
<cc1:TabPanel ID="TabPanel2" runat="server" HeaderText="Search"><ContentTemplate>
        <asp:ImageButton ID="printButton" runat="server" OnClick="printButton_Click" CausesValidation="false" />
        <asp:ImageButton ID="printExcel" runat="server" OnClick="printExcel_Click" CausesValidation="false" />
        <asp:ImageButton ID="printWord" runat="server" OnClick="printWord_Click" CausesValidation="false" />
        <asp:DataGrid ID="dgvSearchGrid" runat="server" OnItemCommand="dgvSearchGrid_ItemCommand">
          <Columns><asp:ButtonColumn CommandName="Edit" Text="Select" /></Columns>
        </asp:DataGrid>
      </ContentTemplate></cc1:TabPanel>
    </cc1:TabContainer>
    <asp:Label ID="lblCurrentPosition" runat="server" Text="1" Visible="false" />
    <asp:Label ID="lblRowId" runat="server" Text="0" Visible="false" />
    <asp:Label ID="lblMode" runat="server" Text="Edit" Visible="false" />
    <asp:Label ID="lblAddRight" runat="server" Visible="false" />
    <asp:Label ID="lblEditRight" runat="server" Visible="false" />
    <asp:Label ID="lblDelRight" runat="server" Visible="false" />
</ContentTemplate></asp:UpdatePanel>
<asp:UpdateProgress ID="UpdateProgress1" runat="server" AssociatedUpdatePanelID="UpdatePanel2"><ProgressTemplate>Please wait...</ProgressTemplate></asp:UpdateProgress>
</asp:Content>

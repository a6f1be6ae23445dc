<%@ Page Language="C#" MasterPageFile="~/Administrator/MasterPage.master" Inherits="cp_AddRights" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<asp:ImageButton ID="imgBtnAdd" runat="server" AlternateText="Add" OnClick="imgBtnAdd_Click" CausesValidation="false" />
<asp:ImageButton ID="imgBtnSave" runat="server" AlternateText="Save" OnClick="imgBtnSave_Click" />
<asp:ImageButton ID="imgBtnCancel" runat="server" AlternateText="Cancel" OnClick="imgBtnCancel_Click" CausesValidation="false" />
<asp:ImageButton ID="imgBtnDelete" runat="server" AlternateText="Delete" OnClick="imgBtnDelete_Click" CausesValidation="false" />
<asp:ImageButton ID="imgBtnFirst" runat="server" AlternateText="First" OnClick="imgBtnFirst_Click" CausesValidation="false" />
<asp:ImageButton ID="imgBtnPrevious" runat="server" AlternateText="Previous" OnClick="imgBtnPrevious_Click" CausesValidation="false" />
<asp:ImageButton ID="imgBtnNext" runat="server" AlternateText="Next" OnClick="imgBtnNext_Click" CausesValidation="false" />
<asp:ImageButton ID="imgBtnLast" runat="server" AlternateText="Last" OnClick="imgBtnLast_Click" CausesValidation="false" />
<asp:DropDownList ID="ddSearch" runat="server"><asp:ListItem>--Select--</asp:ListItem><asp:ListItem Value="sUser_Name">User Name</asp:ListItem></asp:DropDownList>
<asp:DropDownList ID="Search_Opr1" runat="server"><asp:ListItem>Like</asp:ListItem><asp:ListItem>Start With</asp:ListItem><asp:ListItem>End With</asp:ListItem><asp:ListItem>=</asp:ListItem></asp:DropDownList>
<asp:TextBox ID="txtSearch" runat="server" />
<asp:RadioButtonList ID="RadioButtonList1" runat="server"><asp:ListItem Selected="True">AND</asp:ListItem><asp:ListItem>OR</asp:ListItem></asp:RadioButtonList>
<asp:DropDownList ID="ddSearch1" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddSearch1_SelectedIndexChanged"><asp:ListItem>--Select--</asp:ListItem><asp:ListItem Value="sUser_Name">User Name</asp:ListItem></asp:DropDownList>
<asp:DropDownList ID="Search_Opr2" runat="server"><asp:ListItem>Like</asp:ListItem><asp:ListItem>Start With</asp:ListItem><asp:ListItem>End With</asp:ListItem><asp:ListItem>=</asp:ListItem></asp:DropDownList>
<asp:TextBox ID="txtSearch1" runat="server" />
<asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="txtSearch1" Enabled="false" ValidationGroup="search" />
<asp:Button ID="BtnSearch" runat="server" Text="Search" ValidationGroup="search" OnClick="BtnSearch_Click" />
<cc1:TabContainer ID="TabContainer1" runat="server" AutoPostBack="true" OnActiveTabChanged="TabContainer1_ActiveTabChanged">
  <cc1:TabPanel ID="TabPanel1" runat="server" HeaderText="Process Rights"><ContentTemplate>
    User Name <asp:TextBox ID="txtUserName" runat="server" />
    <asp:TextBox ID="txtUserId" runat="server" Visible="false" />
    Call log report days <asp:TextBox ID="CallLogReport_Days" runat="server" />
    <asp:CheckBox ID="chkSelectAll" runat="server" Text="All" AutoPostBack="true" OnCheckedChanged="chkSelectAll_CheckedChanged" />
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
    <asp:GridView ID="gvDetails1" runat="server" AutoGenerateColumns="false" OnRowDataBound="gvDetails1_RowDataBound" OnRowDeleting="gvDetails1_RowDeleting" OnRowEditing="gvDetails1_RowEditing">
    <Columns>
    <asp:TemplateField HeaderText="Report"><ItemTemplate> <asp:DropDownList ID="Report_Id" runat="server" /></ItemTemplate></asp:TemplateField>
    <asp:TemplateField HeaderText="Days"><ItemTemplate> <asp:TextBox ID="Report_Days_From" runat="server" Text='<%# Eval("Report_Days_From") %>' /></ItemTemplate></asp:TemplateField>
    <asp:TemplateField><ItemTemplate> <asp:LinkButton runat="server" CommandName="Edit" Text="Insert" CausesValidation="false" /> <asp:LinkButton runat="server" CommandName="Delete" Text="Delete" CausesValidation="false" /></ItemTemplate></asp:TemplateField>
    </Columns>
    </asp:GridView>
    <asp:LinkButton ID="LinkButtonAddLink1" runat="server" Text="Add Report" OnClick="LinkButtonAddLink1_Click" CausesValidation="false" />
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
</asp:Content>

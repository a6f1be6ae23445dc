<%@ Page Language="C#" MasterPageFile="~/Administrator/MasterPage.master" Inherits="Admin_ProcessGroupRights" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<asp:Label ID="lblCurrentPosition" runat="server" Text="0" /> <asp:Label ID="lblMode" runat="server" Text="Edit" />
<asp:Label ID="lblAddRight" runat="server" /> <asp:Label ID="lblEditRight" runat="server" /> <asp:Label ID="lblDelRight" runat="server" />
<asp:TextBox ID="txtUserId" runat="server" Visible="false" />
Group <asp:DropDownList ID="ddlUserGroup" runat="server" />
Dashboard <asp:DropDownList ID="Default_Deshboard" runat="server" />
Call log report days <asp:TextBox ID="CallLogReport_Days" runat="server" />
<asp:CheckBox ID="chk_Disable_field_Selection" runat="server" Text="Disable field selection" />
<asp:CheckBox ID="Edit_Calllog" runat="server" Text="Edit call log" />
<asp:CheckBox ID="chkSelectAll" runat="server" Text="All" AutoPostBack="true" OnCheckedChanged="chkSelectAll_CheckedChanged" />
<asp:ImageButton ID="imgBtnSave" runat="server" AlternateText="Save" OnClick="imgBtnSave_Click" />
<asp:ImageButton ID="imgBtnCancel" runat="server" AlternateText="Cancel" OnClick="imgBtnCancel_Click" />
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
<asp:TemplateField><ItemTemplate> <asp:LinkButton runat="server" CommandName="Edit" Text="Insert" /> <asp:LinkButton runat="server" CommandName="Delete" Text="Delete" /></ItemTemplate></asp:TemplateField>
</Columns>
</asp:GridView>
<asp:LinkButton ID="LinkButtonAddLink1" runat="server" Text="Add Report" OnClick="LinkButtonAddLink1_Click" />
</asp:Content>

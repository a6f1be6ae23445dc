<%@ Page Language="C#" MasterPageFile="~/Administrator/MasterPage.master" Inherits="CustomReportDesigner" %>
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
<asp:Button ID="btnCopy" runat="server" Text="Copy" OnClick="btnCopy_Click" CausesValidation="false" />
<asp:DropDownList ID="ddSearch" runat="server"><asp:ListItem>--Select--</asp:ListItem><asp:ListItem Value="sReport_Name">Report Name</asp:ListItem></asp:DropDownList>
<asp:DropDownList ID="Search_Opr1" runat="server"><asp:ListItem>Like</asp:ListItem><asp:ListItem>Start With</asp:ListItem><asp:ListItem>End With</asp:ListItem><asp:ListItem>=</asp:ListItem></asp:DropDownList>
<asp:TextBox ID="txtSearch" runat="server" />
<asp:RadioButtonList ID="RadioButtonList1" runat="server"><asp:ListItem Selected="True">AND</asp:ListItem><asp:ListItem>OR</asp:ListItem></asp:RadioButtonList>
<asp:DropDownList ID="ddSearch1" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddSearch1_SelectedIndexChanged"><asp:ListItem>--Select--</asp:ListItem><asp:ListItem Value="sReport_Name">Report Name</asp:ListItem></asp:DropDownList>
<asp:DropDownList ID="Search_Opr2" runat="server"><asp:ListItem>Like</asp:ListItem><asp:ListItem>Start With</asp:ListItem><asp:ListItem>End With</asp:ListItem><asp:ListItem>=</asp:ListItem></asp:DropDownList>
<asp:TextBox ID="txtSearch1" runat="server" />
<asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="txtSearch1" Enabled="false" ValidationGroup="search" />
<asp:Button ID="BtnSearch" runat="server" Text="Search" ValidationGroup="search" OnClick="BtnSearch_Click" />
Report <asp:DropDownList ID="CustomReportList" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ProcessReportList_SelectedIndexChanged" />
Name <asp:TextBox ID="txtReportName" runat="server" />
<asp:CheckBox ID="Allow_Export" runat="server" Text="Allow export" />
<asp:CheckBox ID="App_Report" runat="server" Text="App report" />
Rdlc <asp:TextBox ID="Rdlc_Report" runat="server" />
<cc1:TabContainer ID="TabContainer1" runat="server" AutoPostBack="true" OnActiveTabChanged="TabContainer1_ActiveTabChanged">
  <cc1:TabPanel ID="TabPanel1" runat="server" HeaderText="Tables"><ContentTemplate>
    <asp:GridView ID="gvReporttables" runat="server" AutoGenerateColumns="false" OnRowDataBound="gvReporttables_RowDataBound" OnRowDeleting="gvReporttables_RowDeleting" OnRowEditing="gvReporttables_RowEditing">
    <Columns>
    <asp:TemplateField HeaderText="Left Table"><ItemTemplate> <asp:DropDownList ID="Left_Table_Name" runat="server" AutoPostBack="true" OnSelectedIndexChanged="Left_Table_Name_SelectedIndexChanged" /></ItemTemplate></asp:TemplateField>
    <asp:TemplateField HeaderText="Left Column"><ItemTemplate> <asp:DropDownList ID="Left_Column_Name" runat="server" /></ItemTemplate></asp:TemplateField>
    <asp:TemplateField HeaderText="Join"><ItemTemplate> <asp:DropDownList ID="Join_Name" runat="server"><asp:ListItem>--Select--</asp:ListItem><asp:ListItem>Default</asp:ListItem><asp:ListItem>LEFT</asp:ListItem><asp:ListItem>RIGHT</asp:ListItem><asp:ListItem>INNER</asp:ListItem></asp:DropDownList></ItemTemplate></asp:TemplateField>
    <asp:TemplateField HeaderText="Right Table"><ItemTemplate> <asp:DropDownList ID="Right_Table_Name" runat="server" AutoPostBack="true" OnSelectedIndexChanged="Right_Table_Name_SelectedIndexChanged" /></ItemTemplate></asp:TemplateField>
    <asp:TemplateField HeaderText="Right Column"><ItemTemplate> <asp:DropDownList ID="Right_Column_Name" runat="server" /></ItemTemplate></asp:TemplateField>
    <asp:TemplateField><ItemTemplate> <asp:TextBox ID="Order_No" runat="server" Text='<%# Eval("Order_No") %>' Visible="false" /> <asp:LinkButton runat="server" Text="UP" CommandArgument='<%# Eval("Order_No") %>' OnClick="lnkBtnUP_Click" /> <asp:LinkButton runat="server" Text="DOWN" CommandArgument='<%# Eval("Order_No") %>' OnClick="lnkBtnUP_Click" /> <asp:LinkButton runat="server" CommandName="Edit" Text="Insert" /> <asp:LinkButton runat="server" CommandName="Delete" Text="Delete" /></ItemTemplate></asp:TemplateField>
    </Columns>
    </asp:GridView>
    <asp:LinkButton ID="LinkButtonAddReportTable" runat="server" Text="Add Table" OnClick="LinkButtonAddReportTable_Click" CausesValidation="false" />
  </ContentTemplate></cc1:TabPanel>
  <cc1:TabPanel ID="TabPanel2" runat="server" HeaderText="Fields"><ContentTemplate>
    <asp:GridView ID="gvDetails" runat="server" AutoGenerateColumns="false" OnRowDataBound="gvDetails_RowDataBound" OnRowDeleting="gvDetails_RowDeleting" OnRowEditing="gvDetails_RowEditing">
    <Columns>
    <asp:TemplateField HeaderText="Field"><ItemTemplate> <asp:DropDownList ID="Field_Name" runat="server" /></ItemTemplate></asp:TemplateField>
    <asp:TemplateField HeaderText="Function"><ItemTemplate> <asp:DropDownList ID="Function_Name" runat="server"><asp:ListItem Value="--Select--">--Select--</asp:ListItem><asp:ListItem>COUNT</asp:ListItem><asp:ListItem>SUM</asp:ListItem><asp:ListItem>MIN</asp:ListItem><asp:ListItem>MAX</asp:ListItem><asp:ListItem>AVG</asp:ListItem></asp:DropDownList></ItemTemplate></asp:TemplateField>
    <asp:TemplateField HeaderText="Formula"><ItemTemplate> <asp:TextBox ID="Field_Formula" runat="server" Text='<%# Eval("Field_Formula") %>' /></ItemTemplate></asp:TemplateField>
    <asp:TemplateField HeaderText="Type"><ItemTemplate> <asp:TextBox ID="Field_Type" runat="server" Text='<%# Eval("Field_Type") %>' /></ItemTemplate></asp:TemplateField>
    <asp:TemplateField HeaderText="Display Name"><ItemTemplate> <asp:TextBox ID="Display_Name" runat="server" Text='<%# Eval("Display_Name") %>' /></ItemTemplate></asp:TemplateField>
    <asp:TemplateField HeaderText="Criteria"><ItemTemplate> <asp:TextBox ID="Criteria" runat="server" Text='<%# Eval("Criteria") %>' /></ItemTemplate></asp:TemplateField>
    <asp:TemplateField HeaderText="Order By"><ItemTemplate> <asp:CheckBox ID="Order_By" runat="server" Checked='<%# FunctionClassObj.StringToBoolean(Eval("Order_By")) %>' /></ItemTemplate></asp:TemplateField>
    <asp:TemplateField HeaderText="Group By"><ItemTemplate> <asp:CheckBox ID="Group_By" runat="server" Checked='<%# FunctionClassObj.StringToBoolean(Eval("Group_By")) %>' /></ItemTemplate></asp:TemplateField>
    <asp:TemplateField HeaderText="Visible"><ItemTemplate> <asp:CheckBox ID="Visible_Field" runat="server" Checked='<%# FunctionClassObj.StringToBoolean(Eval("Visible_Field")) %>' /></ItemTemplate></asp:TemplateField>
    <asp:TemplateField HeaderText="Total"><ItemTemplate> <asp:DropDownList ID="Grand_Total" runat="server"><asp:ListItem Value="">--Select--</asp:ListItem><asp:ListItem>SUM</asp:ListItem><asp:ListItem>COUNT</asp:ListItem></asp:DropDownList></ItemTemplate></asp:TemplateField>
    <asp:TemplateField><ItemTemplate> <asp:TextBox ID="Order_No" runat="server" Text='<%# Eval("Order_No") %>' Visible="false" /> <asp:LinkButton runat="server" Text="UP" CommandArgument='<%# Eval("Order_No") %>' OnClick="lnkUpDownMaster_Click" /> <asp:LinkButton runat="server" Text="DOWN" CommandArgument='<%# Eval("Order_No") %>' OnClick="lnkUpDownMaster_Click" /> <asp:LinkButton runat="server" CommandName="Edit" Text="Insert" /> <asp:LinkButton runat="server" CommandName="Delete" Text="Delete" /></ItemTemplate></asp:TemplateField>
    </Columns>
    </asp:GridView>
    <asp:LinkButton ID="LinkButtonAddLink" runat="server" Text="Add Field" OnClick="LinkButtonAddLink_Click" CausesValidation="false" />
  </ContentTemplate></cc1:TabPanel>
  <cc1:TabPanel ID="TabPanel3" runat="server" HeaderText="Search Fields"><ContentTemplate>
    <asp:GridView ID="gvSearchFields" runat="server" AutoGenerateColumns="false" OnRowDataBound="gvSearchFields_RowDataBound" OnRowDeleting="gvSearchFields_RowDeleting" OnRowEditing="gvSearchFields_RowEditing">
    <Columns>
    <asp:TemplateField HeaderText="Field"><ItemTemplate> <asp:DropDownList ID="Search_Field" runat="server" /></ItemTemplate></asp:TemplateField>
    <asp:TemplateField HeaderText="Display"><ItemTemplate> <asp:TextBox ID="Display_Field" runat="server" Text='<%# Eval("Display_Field") %>' /></ItemTemplate></asp:TemplateField>
    <asp:TemplateField HeaderText="Default"><ItemTemplate> <asp:TextBox ID="Default_Value" runat="server" Text='<%# Eval("Default_Value") %>' /></ItemTemplate></asp:TemplateField>
    <asp:TemplateField HeaderText="Allow Null"><ItemTemplate> <asp:CheckBox ID="Allow_Null" runat="server" Checked='<%# FunctionClassObj.StringToBoolean(Eval("Allow_Null")) %>' /></ItemTemplate></asp:TemplateField>
    <asp:TemplateField HeaderText="Other Db"><ItemTemplate> <asp:CheckBox ID="By_Other_Db" runat="server" Checked='<%# FunctionClassObj.StringToBoolean(Eval("By_Other_Db")) %>' /></ItemTemplate></asp:TemplateField>
    <asp:TemplateField HeaderText="Control"><ItemTemplate> <asp:DropDownList ID="Control_Type" runat="server"><asp:ListItem>TextBox</asp:ListItem><asp:ListItem>DropDownList</asp:ListItem><asp:ListItem>Date</asp:ListItem></asp:DropDownList></ItemTemplate></asp:TemplateField>
    <asp:TemplateField HeaderText="Values"><ItemTemplate> <asp:TextBox ID="Combo_Value" runat="server" Text='<%# Eval("Combo_Value") %>' /></ItemTemplate></asp:TemplateField>
    <asp:TemplateField HeaderText="Operator"><ItemTemplate> <asp:DropDownList ID="Default_Operator" runat="server"><asp:ListItem>=</asp:ListItem><asp:ListItem>Like</asp:ListItem><asp:ListItem Text="&gt;=" /><asp:ListItem Text="&lt;=" /></asp:DropDownList></ItemTemplate></asp:TemplateField>
    <asp:TemplateField HeaderText="Parameter"><ItemTemplate> <asp:TextBox ID="Parameter" runat="server" Text='<%# Eval("Parameter") %>' /></ItemTemplate></asp:TemplateField>
    <asp:TemplateField><ItemTemplate> <asp:TextBox ID="Order_No" runat="server" Text='<%# Eval("Order_No") %>' Visible="false" /> <asp:LinkButton runat="server" Text="UP" CommandArgument='<%# Eval("Order_No") %>' OnClick="lnkUpDownSearch_Click" /> <asp:LinkButton runat="server" Text="DOWN" CommandArgument='<%# Eval("Order_No") %>' OnClick="lnkUpDownSearch_Click" /> <asp:LinkButton runat="server" CommandName="Edit" Text="Insert" /> <asp:LinkButton runat="server" CommandName="Delete" Text="Delete" /></ItemTemplate></asp:TemplateField>
    </Columns>
    </asp:GridView>
    <asp:LinkButton ID="LinkButton1" runat="server" Text="Add Search Field" OnClick="LinkButton1_Click" CausesValidation="false" />
  </ContentTemplate></cc1:TabPanel>
  <cc1:TabPanel ID="TabPanel4" runat="server" HeaderText="SQL"><ContentTemplate>
    <asp:CheckBox ID="Custom_Query" runat="server" Text="Custom query" AutoPostBack="true" OnCheckedChanged="Custom_Query_CheckedChanged" />
    <asp:TextBox ID="Report_Query" runat="server" TextMode="MultiLine" Enabled="false" />
  </ContentTemplate></cc1:TabPanel>
  <cc1:TabPanel ID="TabPanel5" runat="server" HeaderText="Users"><ContentTemplate>
    <asp:CheckBox ID="chkSelectAll" runat="server" Text="All" AutoPostBack="true" OnCheckedChanged="chkSelectAll_CheckedChanged" />
    <asp:DataList ID="dlUsers" runat="server"><ItemTemplate><asp:CheckBox ID="User_Name" runat="server" Text='<%# Eval("User_Name") %>' ToolTip='<%# Eval("User_Id") %>' Checked='<%# FunctionClassObj.StringToBoolean(Eval("IsChecked")) %>' /></ItemTemplate></asp:DataList>
  </ContentTemplate></cc1:TabPanel>
  <cc1:TabPanel ID="TabPanel6" runat="server" HeaderText="Search"><ContentTemplate>
    <asp:ImageButton ID="printButton" runat="server" OnClick="printButton_Click" CausesValidation="false" />
    <asp:ImageButton ID="printExcel" runat="server" OnClick="printExcel_Click" CausesValidation="false" />
    <asp:ImageButton ID="printWord" runat="server" OnClick="printWord_Click" CausesValidation="false" />
    <asp:DataGrid ID="dgvSearchGrid" runat="server" OnItemCommand="dgvSearchGrid_ItemCommand">
      <Columns><asp:ButtonColumn CommandName="Edit" Text="Select" /></Columns>
    </asp:DataGrid>
  </ContentTemplate></cc1:TabPanel>
</cc1:TabContainer>
<asp:Label ID="lblReportId" runat="server" Visible="false" />
<asp:Label ID="lblCurrentPosition" runat="server" Text="1" Visible="false" />
<asp:Label ID="lblRowId" runat="server" Text="0" Visible="false" />
<asp:Label ID="lblMode" runat="server" Text="Edit" Visible="false" />
<asp:Label ID="lblAddRight" runat="server" Visible="false" />
<asp:Label ID="lblEditRight" runat="server" Visible="false" />
<asp:Label ID="lblDelRight" runat="server" Visible="false" />
</asp:Content>

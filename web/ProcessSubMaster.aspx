<%@ Page Language="C#" MasterPageFile="~/Administrator/MasterPage.master" Inherits="ProcessSubMaster" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<asp:Label ID="lblRowId" runat="server" Text="0" /> <asp:Label ID="lblMode" runat="server" Text="Edit" /> <asp:Label ID="lblCurrentPosition" runat="server" Text="1" /> <asp:Label ID="lblAddRight" runat="server" Text="" /> <asp:Label ID="lblEditRight" runat="server" Text="" /> <asp:Label ID="lblDelRight" runat="server" Text="" />
<asp:ImageButton ID="imgBtnAdd" runat="server" AlternateText="Add" OnClick="imgBtnAdd_Click" /> <asp:ImageButton ID="imgBtnSave" runat="server" AlternateText="Save" OnClick="imgBtnSave_Click" /> <asp:ImageButton ID="imgBtnCancel" runat="server" AlternateText="Cancel" OnClick="imgBtnCancel_Click" /> <asp:ImageButton ID="imgBtnDelete" runat="server" AlternateText="Delete" OnClick="imgBtnDelete_Click" /> <asp:ImageButton ID="imgBtnFirst" runat="server" AlternateText="First" OnClick="imgBtnFirst_Click" /> <asp:ImageButton ID="imgBtnPrevious" runat="server" AlternateText="Previous" OnClick="imgBtnPrevious_Click" /> <asp:ImageButton ID="imgBtnNext" runat="server" AlternateText="Next" OnClick="imgBtnNext_Click" /> <asp:ImageButton ID="imgBtnLast" runat="server" AlternateText="Last" OnClick="imgBtnLast_Click" />
<cc1:TabContainer ID="TabContainer1" runat="server" OnActiveTabChanged="TabContainer1_ActiveTabChanged">
<cc1:TabPanel ID="TabPanel1" runat="server" HeaderText="Sub Master"><ContentTemplate>
<asp:Label ID="lblSPID" runat="server" /> <asp:TextBox ID="txtProcessSubName" runat="server" /> <asp:DropDownList ID="ddlProcessName" runat="server" /> <asp:HiddenField ID="HF_Drop_Table" runat="server" />
</ContentTemplate></cc1:TabPanel>
<cc1:TabPanel ID="TabPanel2" runat="server" HeaderText="Fields"><ContentTemplate>
<asp:GridView ID="gvDetails" runat="server" AutoGenerateColumns="false" OnRowDeleting="gvDetails_RowDeleting" OnRowEditing="gvDetails_RowEditing"><Columns>
<asp:TemplateField HeaderText="Field_Description"><ItemTemplate> <asp:TextBox ID="Field_Description" runat="server" Text='<%# Eval("Field_Description") %>' /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Field_Name"><ItemTemplate> <asp:TextBox ID="Field_Name" runat="server" Text='<%# Eval("Field_Name") %>' /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Field_Type"><ItemTemplate> <asp:DropDownList ID="Field_Type" runat="server" SelectedValue='<%# Eval("Field_Type") %>' AutoPostBack="true" OnSelectedIndexChanged="Field_Type_SelectedIndexChanged"><asp:ListItem>--Select--</asp:ListItem><asp:ListItem>Varchar</asp:ListItem><asp:ListItem>Decimal</asp:ListItem><asp:ListItem>Date Time</asp:ListItem></asp:DropDownList></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Field_Length"><ItemTemplate> <asp:TextBox ID="Field_Length" runat="server" Text='<%# Eval("Field_Length") %>' /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Decimal_Length"><ItemTemplate> <asp:TextBox ID="Decimal_Length" runat="server" Text='<%# Eval("Decimal_Length") %>' /></ItemTemplate></asp:TemplateField>
<asp:TemplateField><ItemTemplate> <asp:LinkButton runat="server" CommandName="Edit" Text="Insert" /> <asp:LinkButton runat="server" CommandName="Delete" Text="Delete" /></ItemTemplate></asp:TemplateField>
</Columns></asp:GridView>
<asp:LinkButton ID="LinkButtonAddMasterTable" runat="server" Text="Add Field" OnClick="LinkButtonAddMasterTable_Click" />
</ContentTemplate></cc1:TabPanel>
<cc1:TabPanel ID="TabPanel3" runat="server" HeaderText="Search"><ContentTemplate>
<asp:DropDownList ID="ddSearch" runat="server"><asp:ListItem>--Select--</asp:ListItem><asp:ListItem Value="sProcess_Sub_Name">Sub Master Name</asp:ListItem><asp:ListItem Value="nSpid">Spid</asp:ListItem></asp:DropDownList>
<asp:DropDownList ID="Search_Opr1" runat="server"><asp:ListItem>Like</asp:ListItem><asp:ListItem>Start With</asp:ListItem><asp:ListItem>End With</asp:ListItem><asp:ListItem Value="=">=</asp:ListItem></asp:DropDownList>
<asp:TextBox ID="txtSearch" runat="server" />
<asp:RadioButtonList ID="RadioButtonList1" runat="server"><asp:ListItem Selected="True">AND</asp:ListItem><asp:ListItem>OR</asp:ListItem></asp:RadioButtonList>
<asp:DropDownList ID="ddSearch1" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddSearch1_SelectedIndexChanged"><asp:ListItem>--Select--</asp:ListItem><asp:ListItem Value="sProcess_Sub_Name">Sub Master Name</asp:ListItem><asp:ListItem Value="nSpid">Spid</asp:ListItem></asp:DropDownList>
<asp:DropDownList ID="Search_Opr2" runat="server"><asp:ListItem>Like</asp:ListItem><asp:ListItem>Start With</asp:ListItem><asp:ListItem>End With</asp:ListItem><asp:ListItem Value="=">=</asp:ListItem></asp:DropDownList>
<asp:TextBox ID="txtSearch1" runat="server" />
<asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="txtSearch1" Enabled="false" />
<asp:Button ID="BtnSearch" runat="server" Text="Search" OnClick="BtnSearch_Click" />
<asp:ImageButton ID="printButton" runat="server" OnClick="printButton_Click" /><asp:ImageButton ID="printExcel" runat="server" OnClick="printExcel_Click" /><asp:ImageButton ID="printWord" runat="server" OnClick="printWord_Click" />
<asp:DataGrid ID="dgvSearchGrid" runat="server" OnItemCommand="dgvSearchGrid_ItemCommand"><Columns><asp:ButtonColumn CommandName="Edit" Text="Edit" /></Columns></asp:DataGrid>
</ContentTemplate></cc1:TabPanel>
</cc1:TabContainer>
</asp:Content>

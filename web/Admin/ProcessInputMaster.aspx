<%@ Page Language="C#" MasterPageFile="~/Administrator/MasterPage.master" Inherits="Admin_ProcessInputMaster" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
  <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
    <asp:ImageButton ID="imgBtnAdd" runat="server" OnClick="imgBtnAdd_Click" CausesValidation="false" />
    <asp:ImageButton ID="imgBtnSave" runat="server" OnClick="imgBtnSave_Click" ValidationGroup="v" />
    <asp:ImageButton ID="imgBtnCancel" runat="server" OnClick="imgBtnCancel_Click" CausesValidation="false" />
    <asp:ImageButton ID="imgBtnDelete" runat="server" OnClick="imgBtnDelete_Click" CausesValidation="false" />
    <asp:ImageButton ID="imgBtnFirst" runat="server" OnClick="imgBtnFirst_Click" CausesValidation="false" />
    <asp:ImageButton ID="imgBtnPrevious" runat="server" OnClick="imgBtnPrevious_Click" CausesValidation="false" />
    <asp:ImageButton ID="imgBtnNext" runat="server" OnClick="imgBtnNext_Click" CausesValidation="false" />
    <asp:ImageButton ID="imgBtnLast" runat="server" OnClick="imgBtnLast_Click" CausesValidation="false" />
    <asp:ImageButton ID="ImageButton1" runat="server" CausesValidation="false" />
    <asp:Panel ID="Panel2" runat="server">
      <asp:UpdatePanel ID="UpdatePanel2" runat="server"><ContentTemplate>
        <asp:DropDownList ID="ddSearch" runat="server">
          <asp:ListItem>--Select--</asp:ListItem>
          <asp:ListItem Value="sInput_Name">Input Name</asp:ListItem>
        </asp:DropDownList>
        <asp:DropDownList ID="Search_Opr1" runat="server">
          <asp:ListItem>Like</asp:ListItem><asp:ListItem>Start With</asp:ListItem><asp:ListItem>End With</asp:ListItem><asp:ListItem>=</asp:ListItem>
        </asp:DropDownList>
        <asp:TextBox ID="txtSearch" runat="server" />
        <asp:RadioButtonList ID="RadioButtonList1" runat="server">
          <asp:ListItem Selected="True">AND</asp:ListItem><asp:ListItem>OR</asp:ListItem>
        </asp:RadioButtonList>
        <asp:DropDownList ID="ddSearch1" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddSearch1_SelectedIndexChanged">
          <asp:ListItem>--Select--</asp:ListItem>
          <asp:ListItem Value="sInput_Name">Input Name</asp:ListItem>
        </asp:DropDownList>
        <asp:DropDownList ID="Search_Opr2" runat="server">
          <asp:ListItem>Like</asp:ListItem><asp:ListItem>Start With</asp:ListItem><asp:ListItem>End With</asp:ListItem><asp:ListItem>=</asp:ListItem>
        </asp:DropDownList>
        <asp:TextBox ID="txtSearch1" runat="server" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="txtSearch1" Enabled="false" ValidationGroup="search" />
        <asp:Button ID="BtnSearch" runat="server" Text="Search" ValidationGroup="search" OnClick="BtnSearch_Click" />
      </ContentTemplate></asp:UpdatePanel>
    </asp:Panel>
    <cc1:CollapsiblePanelExtender ID="CollapsiblePanelExtender1" runat="server" TargetControlID="Panel2" />
    <cc1:TabContainer ID="TabContainer1" runat="server" AutoPostBack="true" OnActiveTabChanged="TabContainer1_ActiveTabChanged">
      <cc1:TabPanel ID="TabPanel1" runat="server" HeaderText="Details"><ContentTemplate>
        <asp:Label ID="lblEntryId" runat="server" Visible="false" />
        <asp:DropDownList ID="ddlProcessName" runat="server" />
        <asp:CompareValidator ID="CompareValidator1" runat="server" ControlToValidate="ddlProcessName" Operator="NotEqual" ValueToCompare="--Select--" ValidationGroup="v" />
        <asp:TextBox ID="txtEntryName" runat="server" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="txtEntryName" ErrorMessage="Value Required!" ValidationGroup="v" />
        <cc1:ValidatorCalloutExtender ID="ValidatorCalloutExtender1" runat="server" TargetControlID="RequiredFieldValidator1" />
        <cc1:ValidatorCalloutExtender ID="ValidatorCalloutExtender2" runat="server" TargetControlID="CompareValidator1" />
        <asp:CheckBox ID="Display_Disposition" runat="server" />
        <asp:CheckBox ID="Editable_Disposition" runat="server" />
        <asp:CheckBox ID="Display_Campaign" runat="server" />
        <asp:CheckBox ID="Editable_Campaign" runat="server" />
        <asp:CheckBox ID="Display_Call_Back" runat="server" />
        <asp:CheckBox ID="Editable_Call_Back" runat="server" />
        <asp:CheckBox ID="Dispaly_Call_Back_No" runat="server" />
        <asp:CheckBox ID="Editable_Call_Back_No" runat="server" />
        <asp:CheckBox ID="Display_Branch" runat="server" />
        <asp:CheckBox ID="Editable_Branch" runat="server" />
        <asp:CheckBox ID="Display_Log" runat="server" />
        <asp:CheckBox ID="Log_Editable" runat="server" />
        <asp:CheckBox ID="Display_Attachements" runat="server" />
        <asp:CheckBox ID="Dispaly_Agent_Transfer" runat="server" />
        <asp:CheckBox ID="Editable_Agent_Transfer" runat="server" />
        <asp:CheckBox ID="Display_Campaign_Transfer" runat="server" />
        <asp:CheckBox ID="Editable_Campaign_Transfer" runat="server" />
        <asp:Label ID="lblCurrentPosition" runat="server" Text="1" Visible="false" />
        <asp:Label ID="lblRowId" runat="server" Text="0" Visible="false" />
        <asp:Label ID="lblMode" runat="server" Text="Edit" Visible="false" />
        <asp:Label ID="lblAddRight" runat="server" Visible="false" />
        <asp:Label ID="lblEditRight" runat="server" Visible="false" />
        <asp:Label ID="lblDelRight" runat="server" Visible="false" />
      </ContentTemplate></cc1:TabPanel>
      <cc1:TabPanel ID="TabPanel2" runat="server" HeaderText="Master"><ContentTemplate>
<asp:GridView ID="gvDetails1" runat="server" AutoGenerateColumns="false" OnRowDataBound="gvDetails1_RowDataBound" OnRowDeleting="gvDetails1_RowDeleting" OnRowEditing="gvDetails1_RowEditing"><Columns>
<asp:TemplateField><ItemTemplate> <asp:LinkButton runat="server" Text="UP" CommandArgument='<%# Eval("Order_No") %>' OnClick="lnkUpDownMaster_Click" /> <asp:LinkButton runat="server" Text="DOWN" CommandArgument='<%# Eval("Order_No") %>' OnClick="lnkUpDownMaster_Click" /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Order_No"><ItemTemplate> <asp:TextBox ID="Order_No" runat="server" Text='<%# Eval("Order_No") %>' /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Field_Name"><ItemTemplate> <asp:DropDownList ID="Field_Name" runat="server" /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="IsEditable"><ItemTemplate> <asp:CheckBox ID="isEditable" runat="server" /></ItemTemplate></asp:TemplateField>
<asp:CommandField ShowEditButton="true" EditText="Insert" ShowDeleteButton="true" />
</Columns></asp:GridView>
        <asp:LinkButton ID="LinkButtonAddLink1" runat="server" Text="Add" OnClick="LinkButtonAddLink1_Click" />
      </ContentTemplate></cc1:TabPanel>
      <cc1:TabPanel ID="TabPanel3" runat="server" HeaderText="Log"><ContentTemplate>
<asp:GridView ID="gvDetails" runat="server" AutoGenerateColumns="false" OnRowDataBound="gvDetails_RowDataBound" OnRowDeleting="gvDetails_RowDeleting" OnRowEditing="gvDetails_RowEditing"><Columns>
<asp:TemplateField><ItemTemplate> <asp:LinkButton runat="server" Text="UP" CommandArgument='<%# Eval("Order_No") %>' OnClick="lnkUpDownLog_Click" /> <asp:LinkButton runat="server" Text="DOWN" CommandArgument='<%# Eval("Order_No") %>' OnClick="lnkUpDownLog_Click" /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Order_No"><ItemTemplate> <asp:TextBox ID="Order_No" runat="server" Text='<%# Eval("Order_No") %>' /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Field_Name"><ItemTemplate> <asp:DropDownList ID="Field_Name" runat="server" /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="IsEditable"><ItemTemplate> <asp:CheckBox ID="isEditable" runat="server" /></ItemTemplate></asp:TemplateField>
<asp:CommandField ShowEditButton="true" EditText="Insert" ShowDeleteButton="true" />
</Columns></asp:GridView>
        <asp:LinkButton ID="LinkButtonAddLink" runat="server" Text="Add" OnClick="LinkButtonAddLink_Click" />
      </ContentTemplate></cc1:TabPanel>
      <cc1:TabPanel ID="TabPanel4" runat="server" HeaderText="Search Fields"><ContentTemplate>
<asp:GridView ID="gvDetailsSearch" runat="server" AutoGenerateColumns="false" OnRowDataBound="gvDetailsSearch_RowDataBound" OnRowDeleting="gvDetailsSearch_RowDeleting" OnRowEditing="gvDetailsSearch_RowEditing"><Columns>
<asp:TemplateField><ItemTemplate> <asp:LinkButton runat="server" Text="UP" CommandArgument='<%# Eval("Order_No") %>' OnClick="lnkUpDownSearch_Click" /> <asp:LinkButton runat="server" Text="DOWN" CommandArgument='<%# Eval("Order_No") %>' OnClick="lnkUpDownSearch_Click" /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Order_No"><ItemTemplate> <asp:TextBox ID="Order_No" runat="server" Text='<%# Eval("Order_No") %>' /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Field_Name"><ItemTemplate> <asp:DropDownList ID="Field_Name" runat="server" /></ItemTemplate></asp:TemplateField>
<asp:CommandField ShowEditButton="true" EditText="Insert" ShowDeleteButton="true" />
</Columns></asp:GridView>
        <asp:LinkButton ID="LinkButtonAddLink2" runat="server" Text="Add" OnClick="LinkButtonAddLink2_Click" />
        <asp:TextBox ID="Input_Remarks" runat="server" TextMode="MultiLine" />
      </ContentTemplate></cc1:TabPanel>
      <cc1:TabPanel ID="TabPanel6" runat="server" HeaderText="Dispositions"><ContentTemplate>
<asp:GridView ID="gvDetailsDisposition" runat="server" AutoGenerateColumns="false" OnRowDataBound="gvDetailsDisposition_RowDataBound" OnRowDeleting="gvDetailsDisposition_RowDeleting" OnRowEditing="gvDetailsDisposition_RowEditing"><Columns>
<asp:TemplateField HeaderText="Disposition"><ItemTemplate> <asp:DropDownList ID="Disposition" runat="server" /></ItemTemplate></asp:TemplateField>
<asp:CommandField ShowEditButton="true" EditText="Insert" ShowDeleteButton="true" />
</Columns></asp:GridView>
        <asp:LinkButton ID="LinkButtonAddLinkDisposition" runat="server" Text="Add" OnClick="LinkButtonAddLinkDisposition_Click" />
      </ContentTemplate></cc1:TabPanel>
      <cc1:TabPanel ID="TabPanel5" runat="server" HeaderText="Search"><ContentTemplate>
        <asp:ImageButton ID="printButton" runat="server" OnClick="printButton_Click" CausesValidation="false" />
        <asp:ImageButton ID="printExcel" runat="server" OnClick="printExcel_Click" CausesValidation="false" />
        <asp:ImageButton ID="printWord" runat="server" OnClick="printWord_Click" CausesValidation="false" />
        <asp:DataGrid ID="dgvSearchGrid" runat="server" OnItemCommand="dgvSearchGrid_ItemCommand">
          <Columns><asp:ButtonColumn CommandName="Edit" Text="Select" /></Columns>
        </asp:DataGrid>
      </ContentTemplate></cc1:TabPanel>
    </cc1:TabContainer>
  </ContentTemplate></asp:UpdatePanel>
  <asp:UpdateProgress ID="UpdateProgress1" runat="server" AssociatedUpdatePanelID="UpdatePanel1"><ProgressTemplate>...</ProgressTemplate></asp:UpdateProgress>
</asp:Content>

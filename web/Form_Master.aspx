<%@ Page Language="C#" MasterPageFile="~/Administrator/MasterPage.master" EnableEventValidation="false" Inherits="Form_Master" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="ajaxToolkit" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="Server">
  <asp:ImageButton ID="imgBtnAdd" runat="server" OnClick="imgBtnAdd_Click" />
  <asp:ImageButton ID="imgBtnSave" runat="server" OnClick="imgBtnSave_Click" />
  <asp:ImageButton ID="imgBtnCancel" runat="server" OnClick="imgBtnCancel_Click" />
  <asp:ImageButton ID="imgBtnDelete" runat="server" OnClick="imgBtnDelete_Click" />
  <asp:ImageButton ID="imgBtnFirst" runat="server" OnClick="imgBtnFirst_Click" />
  <asp:ImageButton ID="imgBtnPrevious" runat="server" OnClick="imgBtnPrevious_Click" />
  <asp:ImageButton ID="imgBtnNext" runat="server" OnClick="imgBtnNext_Click" />
  <asp:ImageButton ID="imgBtnLast" runat="server" OnClick="imgBtnLast_Click" />
  <asp:ImageButton ID="ImageButton1" runat="server" CausesValidation="False" />
  <ajaxToolkit:CollapsiblePanelExtender ID="CollapsiblePanelExtender1" runat="server" TargetControlID="Panel2" />
  <asp:Panel ID="Panel2" runat="server">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
      <asp:DropDownList ID="ddSearch" runat="server"><asp:ListItem>--Select--</asp:ListItem><asp:ListItem Value="sForm_Name">Form Name</asp:ListItem></asp:DropDownList>
      <asp:DropDownList ID="Search_Opr1" runat="server"><asp:ListItem>Start With</asp:ListItem><asp:ListItem>End With</asp:ListItem><asp:ListItem>Like</asp:ListItem><asp:ListItem Value="=">=</asp:ListItem></asp:DropDownList>
      <asp:TextBox ID="txtSearch" runat="server" />
      <asp:RadioButtonList ID="RadioButtonList1" runat="server"><asp:ListItem Selected="True">AND</asp:ListItem><asp:ListItem>OR</asp:ListItem></asp:RadioButtonList>
      <asp:DropDownList ID="ddSearch1" runat="server" AutoPostBack="True" OnSelectedIndexChanged="ddSearch1_SelectedIndexChanged"><asp:ListItem>--Select--</asp:ListItem><asp:ListItem Value="sForm_Name">Form Name</asp:ListItem></asp:DropDownList>
      <asp:DropDownList ID="Search_Opr2" runat="server"><asp:ListItem>Start With</asp:ListItem><asp:ListItem>End With</asp:ListItem><asp:ListItem>Like</asp:ListItem><asp:ListItem Value="=">=</asp:ListItem></asp:DropDownList>
      <asp:TextBox ID="txtSearch1" runat="server" />
      <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="txtSearch1" Display="None" ValidationGroup="searchvg" Enabled="False" />
      <asp:Button ID="BtnSearch" runat="server" Text="Search" OnClick="BtnSearch_Click" ValidationGroup="searchvg" />
    </ContentTemplate></asp:UpdatePanel>
  </asp:Panel>
  <asp:UpdatePanel ID="UpdatePanel2" runat="server"><ContentTemplate>
    <ajaxToolkit:TabContainer ID="TabContainer1" runat="server" ActiveTabIndex="0" OnActiveTabChanged="TabContainer1_ActiveTabChanged">
      <ajaxToolkit:TabPanel ID="TabPanel1" runat="server" HeaderText="Current Record"><ContentTemplate>
        <asp:Label ID="lblForm_ID" runat="server" />
        <asp:TextBox ID="txtForm_Name" runat="server" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="txtForm_Name" Display="None" ValidationGroup="f" />
        <asp:RegularExpressionValidator ID="RegularExpressionValidatorForm_Name" runat="server" ControlToValidate="txtForm_Name" ValidationExpression="[A-Za-z0-9_ ]*" Display="None" ValidationGroup="f" />
        <ajaxToolkit:ValidatorCalloutExtender ID="RegularExpressionValidatorForm_Name_ValidatorCalloutExtender" runat="server" TargetControlID="RegularExpressionValidatorForm_Name" />
        <ajaxToolkit:ValidatorCalloutExtender ID="ValidatorCalloutExtender1" runat="server" TargetControlID="RequiredFieldValidator1" />
        <asp:GridView ID="gvDetails" runat="server" AutoGenerateColumns="False" OnRowDeleting="gvDetails_RowDeleting" OnRowEditing="gvDetails_RowEditing" OnRowDataBound="gvDetails_RowDataBound">
          <Columns>
            <asp:TemplateField HeaderText="Field Description"><ItemTemplate> <asp:TextBox ID="Field_Description" runat="server" Text='<%# Eval("Field_Description") %>' /></ItemTemplate></asp:TemplateField>
            <asp:TemplateField HeaderText="Field Name"><ItemTemplate> <asp:TextBox ID="Field_Name" runat="server" Text='<%# Eval("Field_Name") %>' /></ItemTemplate></asp:TemplateField>
            <asp:TemplateField HeaderText="Group"><ItemTemplate> <asp:DropDownList ID="Group_Name" runat="server" /></ItemTemplate></asp:TemplateField>
            <asp:TemplateField HeaderText="Field Type"><ItemTemplate> <asp:DropDownList ID="Field_Type" runat="server" AutoPostBack="True" OnSelectedIndexChanged="Field_Type_SelectedIndexChanged" SelectedValue='<%# Eval("Field_Type") %>'><asp:ListItem>Varchar</asp:ListItem><asp:ListItem>nVarchar</asp:ListItem><asp:ListItem>Decimal</asp:ListItem><asp:ListItem>Date Time</asp:ListItem><asp:ListItem>Bool</asp:ListItem><asp:ListItem>Text</asp:ListItem><asp:ListItem>Phone No</asp:ListItem><asp:ListItem>EMail</asp:ListItem><asp:ListItem>Auto Increment</asp:ListItem><asp:ListItem>I-Frame</asp:ListItem></asp:DropDownList></ItemTemplate></asp:TemplateField>
            <asp:TemplateField HeaderText="Length"><ItemTemplate> <asp:TextBox ID="Field_Length" runat="server" Text='<%# Eval("Field_Length") %>' /></ItemTemplate></asp:TemplateField>
            <asp:TemplateField HeaderText="Decimal"><ItemTemplate> <asp:TextBox ID="Decimal_Length" runat="server" Text='<%# Eval("Decimal_Length") %>' /></ItemTemplate></asp:TemplateField>
            <asp:TemplateField HeaderText="Control Type"><ItemTemplate> <asp:DropDownList ID="Control_Type" runat="server" AutoPostBack="True" OnSelectedIndexChanged="Control_Type_SelectedIndexChanged" SelectedValue='<%# Eval("Control_Type") %>'><asp:ListItem>Text Box</asp:ListItem><asp:ListItem>Combo Box</asp:ListItem><asp:ListItem>List Box</asp:ListItem><asp:ListItem>Radio Button</asp:ListItem><asp:ListItem>Check Box</asp:ListItem></asp:DropDownList></ItemTemplate></asp:TemplateField>
            <asp:TemplateField HeaderText="Lines"><ItemTemplate> <asp:DropDownList ID="Control_Lines" runat="server" SelectedValue='<%# Eval("Control_Lines") %>'><asp:ListItem>1</asp:ListItem><asp:ListItem>2</asp:ListItem><asp:ListItem>3</asp:ListItem><asp:ListItem>4</asp:ListItem><asp:ListItem>5</asp:ListItem></asp:DropDownList></ItemTemplate></asp:TemplateField>
            <asp:TemplateField HeaderText="Values"><ItemTemplate> <asp:TextBox ID="Combo_Value" runat="server" Text='<%# Eval("Combo_Value") %>' /></ItemTemplate></asp:TemplateField>
            <asp:TemplateField HeaderText="Order"><ItemTemplate> <asp:TextBox ID="Order_No" runat="server" Text='<%# Eval("Order_No") %>' /></ItemTemplate></asp:TemplateField>
            <asp:TemplateField><ItemTemplate> <asp:LinkButton ID="lnkInsert" runat="server" CommandName="Edit" Text="Insert" /></ItemTemplate></asp:TemplateField>
            <asp:TemplateField><ItemTemplate> <asp:LinkButton ID="lnkDelete" runat="server" CommandName="Delete" Text="Delete" /></ItemTemplate></asp:TemplateField>
          </Columns>
        </asp:GridView>
        <asp:LinkButton ID="LinkButtonAddMasterTable" runat="server" Text="Add Row" OnClick="LinkButtonAddMasterTable_Click" />
        <asp:HiddenField ID="HF_Drop_Table" runat="server" />
      </ContentTemplate></ajaxToolkit:TabPanel>
      <ajaxToolkit:TabPanel ID="TabPanel2" runat="server" HeaderText=""><ContentTemplate></ContentTemplate></ajaxToolkit:TabPanel>
      <ajaxToolkit:TabPanel ID="TabPanel3" runat="server" HeaderText="Search Grid"><ContentTemplate>
        <asp:ImageButton ID="printButton" runat="server" OnClick="printButton_Click" />
        <asp:ImageButton ID="printExcel" runat="server" OnClick="printExcel_Click" />
        <asp:ImageButton ID="printWord" runat="server" OnClick="printWord_Click" />
        <asp:DataGrid ID="dgvSearchGrid" runat="server" AutoGenerateColumns="False" OnItemCommand="dgvSearchGrid_ItemCommand">
          <Columns>
            <asp:ButtonColumn ButtonType="LinkButton" CommandName="Edit" Text="Edit" />
            <asp:BoundColumn DataField="SrNo" HeaderText="SrNo" />
            <asp:BoundColumn DataField="Form_Name" HeaderText="Form Name" />
          </Columns>
        </asp:DataGrid>
      </ContentTemplate></ajaxToolkit:TabPanel>
    </ajaxToolkit:TabContainer>
  </ContentTemplate></asp:UpdatePanel>
  <asp:Label ID="lblCurrentPosition" runat="server" Text="0" Visible="False" />
  <asp:Label ID="lblRowId" runat="server" Text="0" Visible="False" />
  <asp:Label ID="lblMode" runat="server" Visible="False" />
  <asp:Label ID="lblAddRight" runat="server" Visible="False" />
  <asp:Label ID="lblEditRight" runat="server" Visible="False" />
  <asp:Label ID="lblDelRight" runat="server" Visible="False" />
  <asp:UpdateProgress ID="UpdateProgress1" runat="server" AssociatedUpdatePanelID="UpdatePanel2"><ProgressTemplate></ProgressTemplate></asp:UpdateProgress>
</asp:Content>

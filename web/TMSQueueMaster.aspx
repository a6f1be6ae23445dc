<%@ Page Language="C#" MasterPageFile="~/Administrator/MasterPage.master" Inherits="TMSQueueMaster" %>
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
        <asp:Panel ID="Panel2" runat="server">
      <asp:UpdatePanel ID="UpdatePanel2" runat="server"><ContentTemplate>
        <asp:DropDownList ID="ddSearch" runat="server">
          <asp:ListItem>--Select--</asp:ListItem>
          <asp:ListItem Value="sQueue_Name">Queue Name</asp:ListItem>
          <asp:ListItem Value="sAuto_Email_To">Auto Email To</asp:ListItem>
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
          <asp:ListItem Value="sQueue_Name">Queue Name</asp:ListItem>
          <asp:ListItem Value="sAuto_Email_To">Auto Email To</asp:ListItem>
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
        <asp:Label ID="lblUniqueId" runat="server" Visible="false" />
        <asp:TextBox ID="Queue_Name" runat="server" />
        <asp:DropDownList ID="Parent_Id" runat="server" />
        <asp:DropDownList ID="Default_Account_Id" runat="server" />
        <asp:DropDownList ID="Auto_Reply_Email" runat="server" />
        <asp:DropDownList ID="Auto_Reply_SMS" runat="server" />
        <asp:DropDownList ID="Process_Id" runat="server" />
        <asp:DropDownList ID="Close_Ticket_SMS" runat="server" />
        <asp:DropDownList ID="Close_Ticket_Email" runat="server" />
        <asp:TextBox ID="Auto_Email_To" runat="server" />
        <asp:CheckBox ID="isActive" runat="server" />
        <asp:GridView ID="gvEmailAccount" runat="server" AutoGenerateColumns="false" OnRowDataBound="gvEmailAccount_RowDataBound">
          <Columns><asp:TemplateField><ItemTemplate> <asp:DropDownList ID="Account_Id" runat="server" /> </ItemTemplate></asp:TemplateField></Columns>
        </asp:GridView>
        <asp:LinkButton ID="LinkButtonAddEmailAccounts" runat="server" CausesValidation="false" OnClick="LinkButtonAddEmailAccounts_Click" Text="Add" />
        <asp:GridView ID="gvEscalation_Matrix" runat="server" AutoGenerateColumns="false">
          <Columns>
            <asp:TemplateField><ItemTemplate> <asp:TextBox ID="Escalation_Level" runat="server" Text='<%# Eval("Escalation_Level") %>' /> </ItemTemplate></asp:TemplateField>
            <asp:TemplateField><ItemTemplate> <asp:TextBox ID="Escalation_Days" runat="server" Text='<%# Eval("Escalation_Days") %>' /> </ItemTemplate></asp:TemplateField>
            <asp:TemplateField><ItemTemplate> <asp:TextBox ID="Escalation_Hrs" runat="server" Text='<%# Eval("Escalation_Hrs") %>' /> </ItemTemplate></asp:TemplateField>
            <asp:TemplateField><ItemTemplate> <asp:TextBox ID="Escalation_Mins" runat="server" Text='<%# Eval("Escalation_Mins") %>' /> </ItemTemplate></asp:TemplateField>
            <asp:TemplateField><ItemTemplate> <asp:TextBox ID="Email_Ids" runat="server" Text='<%# Eval("Email_Ids") %>' /> </ItemTemplate></asp:TemplateField>
          </Columns>
        </asp:GridView>
        <asp:LinkButton ID="LinkButtonAddEscalation" runat="server" CausesValidation="false" OnClick="LinkButtonAddEscalation_Click" Text="Add" />
        <asp:GridView ID="gvEmailCategory" runat="server" AutoGenerateColumns="false" OnRowDataBound="gvEmailCategory_RowDataBound" OnRowCommand="gvEmailCategory_RowCommand">
          <Columns>
            <asp:TemplateField><ItemTemplate> <asp:DropDownList ID="TMS_Category_id" runat="server" /> </ItemTemplate></asp:TemplateField>
            <asp:TemplateField><ItemTemplate> <asp:TextBox ID="Email" runat="server" Text='<%# Eval("Email") %>' /> </ItemTemplate></asp:TemplateField>
            <asp:TemplateField><ItemTemplate> <asp:LinkButton ID="lnkDelete" runat="server" CommandName="Delete_Email" CausesValidation="false" Text="Delete" /> </ItemTemplate></asp:TemplateField>
          </Columns>
        </asp:GridView>
        <asp:LinkButton ID="LinkButtonAddEmail" runat="server" CausesValidation="false" OnClick="LinkButtonAddEmail_Click" Text="Add" />
        <asp:Label ID="lblCurrentPosition" runat="server" Text="1" Visible="false" />
        <asp:Label ID="lblRowId" runat="server" Text="0" Visible="false" />
        <asp:Label ID="lblMode" runat="server" Text="Edit" Visible="false" />
        <asp:Label ID="lblAddRight" runat="server" Visible="false" />
        <asp:Label ID="lblEditRight" runat="server" Visible="false" />
        <asp:Label ID="lblDelRight" runat="server" Visible="false" />
      </ContentTemplate></cc1:TabPanel>
      <cc1:TabPanel ID="TabPanel3" runat="server" HeaderText="-"><ContentTemplate /></cc1:TabPanel>
      <cc1:TabPanel ID="TabPanel4" runat="server" HeaderText="-"><ContentTemplate /></cc1:TabPanel>
      <cc1:TabPanel ID="TabPanel2" runat="server" HeaderText="Search"><ContentTemplate>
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

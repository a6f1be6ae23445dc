<%@ Page Language="C#" MasterPageFile="~/Administrator/MasterPage.master" Inherits="EmailAccounts" %>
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
        <asp:DropDownList ID="ddSearch" runat="server">
          <asp:ListItem>--Select--</asp:ListItem>
          <asp:ListItem Value="sDisplay_Name">Display Name</asp:ListItem>
          <asp:ListItem Value="sEmail_Id">Email Id</asp:ListItem>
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
          <asp:ListItem Value="sDisplay_Name">Display Name</asp:ListItem>
          <asp:ListItem Value="sEmail_Id">Email Id</asp:ListItem>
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
        <asp:TextBox ID="Email_Id" runat="server" />
        <asp:CheckBox ID="isDefault" runat="server" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="Email_Id" ErrorMessage="Value Required!" ValidationGroup="v" />
        <asp:RegularExpressionValidator ID="RegularExpressionValidator1" runat="server" ControlToValidate="Email_Id" ValidationExpression="\w+([-+.']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*" ValidationGroup="v" />
        <asp:DropDownList ID="Process_Id" runat="server" />
        <asp:HyperLink ID="ExternalLink" runat="server" />
        <asp:CompareValidator ID="CompareValidator1" runat="server" ControlToValidate="Process_Id" Operator="NotEqual" ValueToCompare="--Select--" ValidationGroup="v" />
        <asp:TextBox ID="Display_Name" runat="server" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="Display_Name" ValidationGroup="v" />
        <asp:TextBox ID="User_Name" runat="server" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator4" runat="server" ControlToValidate="User_Name" ValidationGroup="v" />
        <asp:TextBox ID="Password" runat="server" TextMode="Password" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator5" runat="server" ControlToValidate="Password" ValidationGroup="v" />
        <asp:TextBox ID="POP3_Server" runat="server" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator6" runat="server" ControlToValidate="POP3_Server" ValidationGroup="v" />
        <asp:RegularExpressionValidator ID="RegularExpressionValidator2" runat="server" ControlToValidate="POP3_Port" ValidationExpression="\d+" ValidationGroup="v" />
        <asp:TextBox ID="POP3_Port" runat="server" />
        <asp:CheckBox ID="POP3_isSSL" runat="server" />
        <asp:TextBox ID="SMTP_Server" runat="server" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator7" runat="server" ControlToValidate="SMTP_Server" ValidationGroup="v" />
        <asp:RegularExpressionValidator ID="RegularExpressionValidator3" runat="server" ControlToValidate="SMTP_Port" ValidationExpression="\d+" ValidationGroup="v" />
        <asp:TextBox ID="SMTP_Port" runat="server" />
        <asp:CheckBox ID="SMTP_isSSL" runat="server" />
        <asp:CheckBox ID="isAutoResponse" runat="server" />
        <asp:DropDownList ID="Auto_Response_Email" runat="server" />
        <asp:CheckBox ID="Enable_Incoming_Email" runat="server" />
        <asp:DropDownList ID="Security_Protocol" runat="server"><asp:ListItem>Tls</asp:ListItem><asp:ListItem>Ssl3</asp:ListItem><asp:ListItem>Tls12</asp:ListItem></asp:DropDownList>
        <asp:Button ID="btnCopySettings" runat="server" Text="Copy" CausesValidation="false" OnClick="btnCopySettings_Click" />
        <asp:Button ID="btnTestSettings" runat="server" Text="Test" CausesValidation="false" OnClick="btnTestSettings_Click" />
        <cc1:ValidatorCalloutExtender ID="ValidatorCalloutExtender1" runat="server" TargetControlID="RequiredFieldValidator1" />
        <cc1:ValidatorCalloutExtender ID="ValidatorCalloutExtender2" runat="server" TargetControlID="RegularExpressionValidator1" />
        <cc1:ValidatorCalloutExtender ID="ValidatorCalloutExtender3" runat="server" TargetControlID="CompareValidator1" />
        <cc1:ValidatorCalloutExtender ID="ValidatorCalloutExtender4" runat="server" TargetControlID="RequiredFieldValidator3" />
        <cc1:ValidatorCalloutExtender ID="ValidatorCalloutExtender5" runat="server" TargetControlID="RequiredFieldValidator4" />
        <cc1:ValidatorCalloutExtender ID="ValidatorCalloutExtender6" runat="server" TargetControlID="RequiredFieldValidator5" />
        <cc1:ValidatorCalloutExtender ID="ValidatorCalloutExtender7" runat="server" TargetControlID="RequiredFieldValidator6" />
        <cc1:ValidatorCalloutExtender ID="ValidatorCalloutExtender8" runat="server" TargetControlID="RequiredFieldValidator7" />
        <cc1:ValidatorCalloutExtender ID="ValidatorCalloutExtender9" runat="server" TargetControlID="RegularExpressionValidator2" />
        <cc1:ValidatorCalloutExtender ID="ValidatorCalloutExtender10" runat="server" TargetControlID="RegularExpressionValidator3" />
        <asp:Label ID="lblCurrentPosition" runat="server" Text="1" Visible="false" />
        <asp:Label ID="lblRowId" runat="server" Text="0" Visible="false" />
        <asp:Label ID="lblMode" runat="server" Text="Edit" Visible="false" />
        <asp:Label ID="lblAddRight" runat="server" Visible="false" />
        <asp:Label ID="lblEditRight" runat="server" Visible="false" />
        <asp:Label ID="lblDelRight" runat="server" Visible="false" />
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
  </ContentTemplate></asp:UpdatePanel>
  <asp:UpdateProgress ID="UpdateProgress1" runat="server" AssociatedUpdatePanelID="UpdatePanel1"><ProgressTemplate>...</ProgressTemplate></asp:UpdateProgress>
</asp:Content>

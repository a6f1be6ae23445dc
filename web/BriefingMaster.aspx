<%@ Page Language="C#" MasterPageFile="~/Administrator/MasterPage.master" Inherits="BriefingMaster" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<%@ Register Assembly="EO.Web" Namespace="EO.Web" TagPrefix="eo" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
  <asp:ImageButton ID="imgBtnAdd" runat="server" OnClick="imgBtnAdd_Click" CausesValidation="false" />
  <asp:ImageButton ID="imgBtnSave" runat="server" OnClick="imgBtnSave_Click" />
  <asp:ImageButton ID="imgBtnCancel" runat="server" OnClick="imgBtnCancel_Click" CausesValidation="false" />
  <asp:ImageButton ID="imgBtnDelete" runat="server" OnClick="imgBtnDelete_Click" CausesValidation="false" />
  <asp:ImageButton ID="imgBtnFirst" runat="server" OnClick="imgBtnFirst_Click" CausesValidation="false" />
  <asp:ImageButton ID="imgBtnPrevious" runat="server" OnClick="imgBtnPrevious_Click" CausesValidation="false" />
  <asp:ImageButton ID="imgBtnNext" runat="server" OnClick="imgBtnNext_Click" CausesValidation="false" />
  <asp:ImageButton ID="imgBtnLast" runat="server" OnClick="imgBtnLast_Click" CausesValidation="false" />
  <cc1:TabContainer ID="TabContainer1" runat="server" OnActiveTabChanged="TabContainer1_ActiveTabChanged">
    <cc1:TabPanel ID="TabPanel1" runat="server" HeaderText="Briefing"><ContentTemplate>
      <asp:Label ID="lblScriptId" runat="server" Text="0" />
      <asp:DropDownList ID="ProcessMasterList" runat="server" />
      <asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="ProcessMasterList" InitialValue="--Select--" Display="None" ErrorMessage="Process required." />
      <cc1:ValidatorCalloutExtender ID="ValidatorCalloutExtender23" runat="server" TargetControlID="RequiredFieldValidator3" />
      <asp:CheckBox ID="IsActive" runat="server" />
      <asp:TextBox ID="BriefingName" runat="server" />
      <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="BriefingName" Display="None" ErrorMessage="Briefing Name required." />
      <cc1:ValidatorCalloutExtender ID="ValidatorCalloutExtender1" runat="server" TargetControlID="RequiredFieldValidator1" />
      <eo:Editor ID="txtScript" runat="server" />
      <eo:ColorPicker ID="ColorPicker1" runat="server" />
      <asp:Label ID="lblCurrentPosition" runat="server" Text="1" />
      <asp:Label ID="lblRowId" runat="server" Text="0" />
      <asp:Label ID="lblMode" runat="server" Text="Edit" />
      <asp:Label ID="lblAddRight" runat="server" />
      <asp:Label ID="lblEditRight" runat="server" />
      <asp:Label ID="lblDelRight" runat="server" />
    </ContentTemplate></cc1:TabPanel>
    <cc1:TabPanel ID="TabPanel2" runat="server" HeaderText="Search"><ContentTemplate>
      <asp:UpdatePanel ID="UpdatePanel2" runat="server"><ContentTemplate>
        <asp:ImageButton ID="ImageButton1" runat="server" CausesValidation="false" />
        <asp:Panel ID="Panel2" runat="server">
          <asp:DropDownList ID="ddSearch" runat="server">
            <asp:ListItem>--Select--</asp:ListItem>
            <asp:ListItem Value="sBriefing_Name">Briefing Name</asp:ListItem>
                </asp:DropDownList>
          <asp:DropDownList ID="Search_Opr1" runat="server">
            <asp:ListItem>=</asp:ListItem><asp:ListItem>Start With</asp:ListItem><asp:ListItem>End With</asp:ListItem><asp:ListItem>Like</asp:ListItem>
          </asp:DropDownList>
          <asp:TextBox ID="txtSearch" runat="server" />
          <asp:RadioButtonList ID="RadioButtonList1" runat="server">
            <asp:ListItem Value=" AND " Selected="True">And</asp:ListItem><asp:ListItem Value=" OR ">Or</asp:ListItem>
          </asp:RadioButtonList>
          <asp:DropDownList ID="ddSearch1" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddSearch1_SelectedIndexChanged">
            <asp:ListItem>--Select--</asp:ListItem>
            <asp:ListItem Value="sBriefing_Name">Briefing Name</asp:ListItem>
                </asp:DropDownList>
          <asp:DropDownList ID="Search_Opr2" runat="server">
            <asp:ListItem>=</asp:ListItem><asp:ListItem>Start With</asp:ListItem><asp:ListItem>End With</asp:ListItem><asp:ListItem>Like</asp:ListItem>
          </asp:DropDownList>
          <asp:TextBox ID="txtSearch1" runat="server" />
          <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="txtSearch1" Enabled="false" ValidationGroup="Search" />
          <asp:Button ID="BtnSearch" runat="server" Text="Search" ValidationGroup="Search" OnClick="BtnSearch_Click" />
        </asp:Panel>
        <cc1:CollapsiblePanelExtender ID="CollapsiblePanelExtender1" runat="server" TargetControlID="Panel2" />
      </ContentTemplate></asp:UpdatePanel>
      <asp:ImageButton ID="printButton" runat="server" CausesValidation="false" OnClick="printButton_Click" />
      <asp:ImageButton ID="printExcel" runat="server" CausesValidation="false" OnClick="printExcel_Click" />
      <asp:ImageButton ID="printWord" runat="server" CausesValidation="false" OnClick="printWord_Click" />
      <asp:DataGrid ID="dgvSearchGrid" runat="server" OnItemCommand="dgvSearchGrid_ItemCommand">
        <Columns>
          <asp:ButtonColumn CommandName="Edit" Text="Edit" />
          <asp:BoundColumn DataField="SrNo" />
        </Columns>
      </asp:DataGrid>
    </ContentTemplate></cc1:TabPanel>
  </cc1:TabContainer>
</ContentTemplate></asp:UpdatePanel>
<asp:UpdateProgress ID="UpdateProgress1" runat="server"><ProgressTemplate>...</ProgressTemplate></asp:UpdateProgress>
</asp:Content>

<%@ Page Language="C#" MasterPageFile="~/Administrator/MasterPage.master" Inherits="cp_ExtentionMastert" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <asp:ImageButton ID="imgBtnAdd" runat="server" OnClick="imgBtnAdd_Click" CausesValidation="false" />
    <asp:ImageButton ID="imgBtnSave" runat="server" OnClick="imgBtnSave_Click" CausesValidation="false" />
    <asp:ImageButton ID="imgBtnCancel" runat="server" OnClick="imgBtnCancel_Click" CausesValidation="false" />
    <asp:ImageButton ID="imgBtnDelete" runat="server" OnClick="imgBtnDelete_Click" CausesValidation="false" />
    <asp:ImageButton ID="imgBtnFirst" runat="server" OnClick="imgBtnFirst_Click" CausesValidation="false" />
    <asp:ImageButton ID="imgBtnPrevious" runat="server" OnClick="imgBtnPrevious_Click" CausesValidation="false" />
    <asp:ImageButton ID="imgBtnNext" runat="server" OnClick="imgBtnNext_Click" CausesValidation="false" />
    <asp:ImageButton ID="imgBtnLast" runat="server" OnClick="imgBtnLast_Click" CausesValidation="false" />
    <asp:DropDownList ID="ddSearch" runat="server"><asp:ListItem>--Select--</asp:ListItem>
      <asp:ListItem Value="sExtention_No">Extention No</asp:ListItem>
      <asp:ListItem Value="sComputer_Name">Computer Name</asp:ListItem>
      <asp:ListItem Value="sProcess_Name">Process Name</asp:ListItem>
    </asp:DropDownList>
    <asp:DropDownList ID="Search_Opr1" runat="server"><asp:ListItem>Like</asp:ListItem><asp:ListItem>Start With</asp:ListItem><asp:ListItem>End With</asp:ListItem><asp:ListItem>=</asp:ListItem></asp:DropDownList>
    <asp:TextBox ID="txtSearch" runat="server" />
    <asp:RadioButtonList ID="RadioButtonList1" runat="server"><asp:ListItem Selected="True">AND</asp:ListItem><asp:ListItem>OR</asp:ListItem></asp:RadioButtonList>
    <asp:DropDownList ID="ddSearch1" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddSearch1_SelectedIndexChanged"><asp:ListItem>--Select--</asp:ListItem>
      <asp:ListItem Value="sExtention_No">Extention No</asp:ListItem>
      <asp:ListItem Value="sComputer_Name">Computer Name</asp:ListItem>
      <asp:ListItem Value="sProcess_Name">Process Name</asp:ListItem>
    </asp:DropDownList>
    <asp:DropDownList ID="Search_Opr2" runat="server"><asp:ListItem>Like</asp:ListItem><asp:ListItem>Start With</asp:ListItem><asp:ListItem>End With</asp:ListItem><asp:ListItem>=</asp:ListItem></asp:DropDownList>
    <asp:TextBox ID="txtSearch1" runat="server" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="txtSearch1" Enabled="false" ValidationGroup="search" />
    <asp:Button ID="BtnSearch" runat="server" Text="Search" ValidationGroup="search" OnClick="BtnSearch_Click" />
    <cc1:TabContainer ID="TabContainer1" runat="server" AutoPostBack="true" OnActiveTabChanged="TabContainer1_ActiveTabChanged">
      <cc1:TabPanel ID="TabPanel1" runat="server" HeaderText="Details"><ContentTemplate>
        <asp:Label ID="lblExtentionNo" runat="server" Visible="false" />
        <asp:TextBox ID="txtExtentionNo" runat="server" />
        <asp:TextBox ID="txtComputer_Name" runat="server" />
        <asp:DropDownList ID="dtProcessName" runat="server" /><asp:HyperLink ID="ExternalLinkProcessName" runat="server" />
        <asp:DropDownList ID="ddlPBXIP" runat="server" /><asp:HyperLink ID="ExternalLinkPBXIP" runat="server" />
        <asp:DropDownList ID="Group_Id" runat="server" /><asp:HyperLink ID="ExternalLinkGroupName" runat="server" />
        <asp:DropDownList ID="Context_Name" runat="server" /><asp:HyperLink ID="ExternalLinkContextName" runat="server" />
        <asp:DropDownList ID="Context_DND" runat="server" /><asp:HyperLink ID="ExternalLinkContextDNDName" runat="server" />
        <asp:DropDownList ID="Process_Name" runat="server" />
        <asp:ListBox ID="lsProcess_Name" runat="server" SelectionMode="Multiple" />
        <asp:CheckBox ID="No_CRM" runat="server" />
        <asp:CheckBox ID="APP_AGENT" runat="server" />
        <asp:CheckBox ID="Enable_Recording_On_App" runat="server" />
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
      <cc1:TabPanel ID="TabPanel3" runat="server" HeaderText="Import"><ContentTemplate>
        <asp:DropDownList ID="importProcess_Name" runat="server" />
        <asp:DropDownList ID="importGroup_Id" runat="server" />
        <asp:DropDownList ID="importContext_Name" runat="server" />
        <asp:DropDownList ID="importPBX_IP" runat="server" />
        <asp:FileUpload ID="FileToUpload" runat="server" />
        <asp:Button ID="btnSaveFile" runat="server" Text="Import" OnClick="btnSaveFile_Click" CausesValidation="false" />
        <asp:Button ID="btnCancelImport" runat="server" Text="Cancel" OnClick="btnCancelImport_Click" CausesValidation="false" />
        <asp:GridView ID="gvFileData" runat="server" />
        <asp:TextBox ID="txtExtFrom" runat="server" />
        <asp:TextBox ID="txtExtTo" runat="server" />
        <asp:Button ID="btnOk" runat="server" Text="Add" OnClick="btnOk_Click" CausesValidation="false" />
        <asp:Button ID="btnCancel" runat="server" Text="Cancel" OnClick="btnCancel_Click" CausesValidation="false" />
      </ContentTemplate></cc1:TabPanel>
    </cc1:TabContainer>
</asp:Content>

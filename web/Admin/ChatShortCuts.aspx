<%@ Page Language="C#" Inherits="Admin_ChatShortCuts" MasterPageFile="~/Administrator/MasterPage.master" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
  <asp:ImageButton ID="imgBtnAdd" runat="server" OnClick="imgBtnAdd_Click" />
  <asp:ImageButton ID="imgBtnSave" runat="server" OnClick="imgBtnSave_Click" />
  <asp:ImageButton ID="imgBtnCancel" runat="server" OnClick="imgBtnCancel_Click" />
  <asp:ImageButton ID="imgBtnDelete" runat="server" OnClick="imgBtnDelete_Click" />
  <asp:ImageButton ID="imgBtnFirst" runat="server" OnClick="imgBtnFirst_Click" />
  <asp:ImageButton ID="imgBtnPrevious" runat="server" OnClick="imgBtnPrevious_Click" />
  <asp:ImageButton ID="imgBtnNext" runat="server" OnClick="imgBtnNext_Click" />
  <asp:ImageButton ID="imgBtnLast" runat="server" OnClick="imgBtnLast_Click" />
  <cc1:TabContainer ID="TabContainer1" runat="server" OnActiveTabChanged="TabContainer1_ActiveTabChanged">
    <cc1:TabPanel ID="TabPanel1" runat="server" HeaderText="Chat Shortcuts"><ContentTemplate>
      <asp:DropDownList ID="ddlProcessName" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlProcessName_SelectedIndexChanged" />
      <asp:DropDownList ID="ddlCampaignName" runat="server" />
      <asp:TextBox ID="txtShortCutCode" runat="server" />
      <asp:TextBox ID="txtShortCutDescription" runat="server" />
    </ContentTemplate></cc1:TabPanel>
    <cc1:TabPanel ID="TabPanel2" runat="server" HeaderText="Search"><ContentTemplate>
      <asp:DropDownList ID="ddSearch" runat="server"><asp:ListItem>--Select--</asp:ListItem><asp:ListItem Value="schatShortcut.ShortCuts">Code</asp:ListItem><asp:ListItem Value="schatShortcut.msg">Description</asp:ListItem><asp:ListItem Value="sprocess.process_name">Process</asp:ListItem><asp:ListItem Value="scampMaster.Campaign_Name">Campaign</asp:ListItem></asp:DropDownList>
      <asp:DropDownList ID="Search_Opr1" runat="server"><asp:ListItem>=</asp:ListItem><asp:ListItem>Start With</asp:ListItem><asp:ListItem>End With</asp:ListItem><asp:ListItem>Like</asp:ListItem></asp:DropDownList>
      <asp:TextBox ID="txtSearch" runat="server" />
      <asp:RadioButtonList ID="RadioButtonList1" runat="server"><asp:ListItem Value=" AND " Selected="True">And</asp:ListItem><asp:ListItem Value=" OR ">Or</asp:ListItem></asp:RadioButtonList>
      <asp:DropDownList ID="ddSearch1" runat="server"><asp:ListItem>--Select--</asp:ListItem><asp:ListItem Value="schatShortcut.ShortCuts">Code</asp:ListItem><asp:ListItem Value="schatShortcut.msg">Description</asp:ListItem><asp:ListItem Value="sprocess.process_name">Process</asp:ListItem><asp:ListItem Value="scampMaster.Campaign_Name">Campaign</asp:ListItem></asp:DropDownList>
      <asp:DropDownList ID="Search_Opr2" runat="server"><asp:ListItem>=</asp:ListItem><asp:ListItem>Start With</asp:ListItem><asp:ListItem>End With</asp:ListItem><asp:ListItem>Like</asp:ListItem></asp:DropDownList>
      <asp:TextBox ID="txtSearch1" runat="server" />
      <asp:Button ID="BtnSearch" runat="server" Text="Search" OnClick="BtnSearch_Click" />
      <asp:ImageButton ID="printButton" runat="server" OnClick="printButton_Click" />
      <asp:ImageButton ID="printExcel" runat="server" OnClick="printExcel_Click" />
      <asp:ImageButton ID="printWord" runat="server" OnClick="printWord_Click" />
      <asp:DataGrid ID="dgvSearchGrid" runat="server" OnItemCommand="dgvSearchGrid_ItemCommand">
        <Columns><asp:ButtonColumn CommandName="Edit" Text="Edit" /></Columns>
      </asp:DataGrid>
    </ContentTemplate></cc1:TabPanel>
  </cc1:TabContainer>
  <asp:Label ID="lblCurrentPosition" runat="server" Text="1" Visible="false" />
  <asp:Label ID="lblRowId" runat="server" Text="0" Visible="false" />
  <asp:Label ID="lblMode" runat="server" Text="Edit" Visible="false" />
  <asp:Label ID="lblAddRight" runat="server" Visible="false" />
  <asp:Label ID="lblEditRight" runat="server" Visible="false" />
  <asp:Label ID="lblDelRight" runat="server" Visible="false" />
  <asp:Label ID="lblProcessId" runat="server" Visible="false" />
  <asp:Label ID="lblCampaignId" runat="server" Visible="false" />
  <asp:Label ID="lblChatShortcutId" runat="server" Visible="false" />
</asp:Content>

<%@ Page Language="C#" MasterPageFile="~/Administrator/MasterPage.master" Inherits="ellezatypemaster" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
  <asp:ImageButton ID="imgBtnAdd" runat="server" OnClick="imgBtnAdd_Click" />
  <asp:ImageButton ID="imgBtnSave" runat="server" OnClick="imgBtnSave_Click" />
  <asp:ImageButton ID="imgBtnCancel" runat="server" OnClick="imgBtnCancel_Click" />
  <asp:ImageButton ID="imgBtnDelete" runat="server" OnClick="imgBtnDelete_Click" />
  <cc1:TabContainer ID="TabContainer1" runat="server" AutoPostBack="true" OnActiveTabChanged="TabContainer1_ActiveTabChanged">
    <cc1:TabPanel ID="TabPanel1" runat="server" HeaderText="Details"><ContentTemplate>
      <asp:DropDownList ID="ddlProcessName" runat="server" />
      <asp:TextBox ID="txtCard_Type" runat="server" />
      <asp:TextBox ID="txtAnnual_Fee" runat="server" />
      <asp:TextBox ID="txtRecording_File_Name" runat="server" />
      <asp:Label ID="lblID" runat="server" Visible="false" />
      <asp:Label ID="lblRowId" runat="server" Text="0" Visible="false" />
      <asp:Label ID="lblCurrentPosition" runat="server" Text="1" Visible="false" />
      <asp:Label ID="lblMode" runat="server" Text="Edit" Visible="false" />
      <asp:Label ID="lblAddRight" runat="server" Visible="false" />
      <asp:Label ID="lblDelRight" runat="server" Visible="false" />
    </ContentTemplate></cc1:TabPanel>
    <cc1:TabPanel ID="TabPanel2" runat="server" HeaderText="Search"><ContentTemplate>
      <asp:DataGrid ID="dgvSearchGrid" runat="server" OnItemCommand="dgvSearchGrid_ItemCommand">
        <Columns><asp:ButtonColumn CommandName="Edit" Text="Edit" /></Columns>
      </asp:DataGrid>
    </ContentTemplate></cc1:TabPanel>
  </cc1:TabContainer>
</asp:Content>

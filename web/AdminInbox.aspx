<%@ Page Language="C#" MasterPageFile="~/Administrator/MasterPage.master" Inherits="AdminInbox" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
  <asp:Label ID="lblAddRight" runat="server" Visible="false" />
  <asp:Label ID="lblEditRight" runat="server" Visible="false" />
  <asp:Label ID="lblDelRight" runat="server" Visible="false" />
  <asp:ImageButton ID="printButton" runat="server" OnClick="printButton_Click" />
  <asp:ImageButton ID="printExcel" runat="server" OnClick="printExcel_Click" />
  <asp:ImageButton ID="printWord" runat="server" OnClick="printWord_Click" />
  <asp:ImageButton ID="refreshButton" runat="server" OnClick="refreshButton_Click" />
  <cc1:TabContainer ID="TabContainer1" runat="server">
    <cc1:TabPanel ID="TabPanel1" runat="server" HeaderText="Outbox"><ContentTemplate>
      <asp:GridView ID="gvOutboxEmail" runat="server" DataSourceID="SqlDataSource1" AllowPaging="true" OnRowCreated="gvEmail_RowCreated" />
      <asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString %>" SelectCommand="SELECT Log_Date, From_Email, To_EMail, Subject, Status FROM Email_Log ORDER BY Log_Id DESC" />
    </ContentTemplate></cc1:TabPanel>
  </cc1:TabContainer>
</asp:Content>

<%@ Page Language="C#" Inherits="ProcessReportMaster" MasterPageFile="~/Administrator/MasterPage.master" %>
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
  <asp:Button ID="btnCopy" runat="server" Text="Copy" OnClick="btnCopy_Click" />
  <cc1:TabContainer ID="TabContainer1" runat="server">
    <cc1:TabPanel ID="TabPanel1" runat="server" HeaderText="Report"><ContentTemplate>
      <asp:DropDownList ID="ProcessReportList" runat="server" />
      <asp:DropDownList ID="ddlProcessName" runat="server" />
      <asp:HyperLink ID="ExternalLinkProcessName" runat="server" />
      <asp:TextBox ID="txtReportName" runat="server" />
      <asp:TextBox ID="Report_Query" runat="server" TextMode="MultiLine" />
      <asp:RadioButtonList ID="rdoReportOption" runat="server"><asp:ListItem Value="0">0</asp:ListItem><asp:ListItem Value="1">1</asp:ListItem><asp:ListItem Value="2">2</asp:ListItem></asp:RadioButtonList>
      <asp:RadioButtonList ID="rbDisposed" runat="server"><asp:ListItem Value="0">0</asp:ListItem><asp:ListItem Value="1">1</asp:ListItem></asp:RadioButtonList>
      <asp:CheckBox ID="IsAgentReport" runat="server" />
      <asp:CheckBox ID="By_Master_fields" runat="server" />
      <asp:CheckBox ID="With_Call_Recording" runat="server" />
      <asp:LinkButton ID="LinkButtonAddLink" runat="server" Text="Add" OnClick="LinkButtonAddLink_Click" />
      <asp:GridView ID="gvDetails" runat="server" AutoGenerateColumns="false" OnRowDataBound="gvDetails_RowDataBound" OnRowEditing="gvDetails_RowEditing" OnRowDeleting="gvDetails_RowDeleting" />
    </ContentTemplate></cc1:TabPanel>
    <cc1:TabPanel ID="TabPanel2" runat="server" HeaderText="Search"><ContentTemplate>
      <asp:DropDownList ID="ddSearch" runat="server"><asp:ListItem>--Select--</asp:ListItem><asp:ListItem Value="sReport_Name">Report Name</asp:ListItem><asp:ListItem Value="sProcess_Name">Process</asp:ListItem></asp:DropDownList>
      <asp:DropDownList ID="Search_Opr1" runat="server"><asp:ListItem>=</asp:ListItem><asp:ListItem>Start With</asp:ListItem><asp:ListItem>End With</asp:ListItem><asp:ListItem>Like</asp:ListItem></asp:DropDownList>
      <asp:TextBox ID="txtSearch" runat="server" />
      <asp:RadioButtonList ID="RadioButtonList1" runat="server"><asp:ListItem Value=" AND " Selected="True">And</asp:ListItem><asp:ListItem Value=" OR ">Or</asp:ListItem></asp:RadioButtonList>
      <asp:DropDownList ID="ddSearch1" runat="server"><asp:ListItem>--Select--</asp:ListItem><asp:ListItem Value="sReport_Name">Report Name</asp:ListItem><asp:ListItem Value="sProcess_Name">Process</asp:ListItem></asp:DropDownList>
      <asp:DropDownList ID="Search_Opr2" runat="server"><asp:ListItem>=</asp:ListItem><asp:ListItem>Start With</asp:ListItem><asp:ListItem>End With</asp:ListItem><asp:ListItem>Like</asp:ListItem></asp:DropDownList>
      <asp:TextBox ID="txtSearch1" runat="server" />
      <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="txtSearch1" Enabled="false" />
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
  <asp:Label ID="lblReportId" runat="server" Visible="false" />
  <asp:Label ID="lblAddRight" runat="server" Visible="false" />
  <asp:Label ID="lblEditRight" runat="server" Visible="false" />
  <asp:Label ID="lblDelRight" runat="server" Visible="false" />
</asp:Content>

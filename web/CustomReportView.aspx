<%@ Page Language="C#" MasterPageFile="~/ReportMasterPage.master" Inherits="CustomReportView" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<%@ Register Assembly="Microsoft.ReportViewer.WebForms" Namespace="Microsoft.Reporting.WebForms" TagPrefix="rsweb" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
  <asp:Label ID="Label4" runat="server" />
  <asp:Label ID="lblMessage" runat="server" Visible="false" />
  <asp:Label ID="Rdlc_Report" runat="server" Visible="false" />
  <asp:LinkButton ID="lnkExportData" runat="server" Text="Export" />
  <asp:GridView ID="gvLogTable" runat="server" AllowSorting="true" OnSorting="gvLogTable_Sorting" OnRowDeleting="gvLogTable_RowDeleting" />
  <rsweb:ReportViewer ID="ReportViewer1" runat="server" />
  <div id="export" runat="server">
    <asp:TextBox ID="txtFileName" runat="server" />
    <asp:DropDownList ID="ddlExportTo" runat="server">
      <asp:ListItem Value=".xls">Excel</asp:ListItem><asp:ListItem Value=".doc">Word</asp:ListItem>
    </asp:DropDownList>
    <asp:Button ID="btnExport" runat="server" Text="Export" OnClick="btnExport_Click" />
    <asp:Button ID="btnCancel" runat="server" Text="Cancel" OnClick="btnCancel_Click" />
  </div>
  <cc1:ModalPopupExtender ID="ModalPopupExtender1" runat="server" TargetControlID="lnkExportData" PopupControlID="export" />
</asp:Content>

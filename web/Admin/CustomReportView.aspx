<%@ Page Language="C#" Inherits="Admin_CustomReportView" EnableEventValidation="false" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<%@ Register Assembly="Microsoft.ReportViewer.WebForms" Namespace="Microsoft.Reporting.WebForms" TagPrefix="rsweb" %>
<html>
<body>
<form id="form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<asp:Label ID="Label4" runat="server" />
<asp:Label ID="lblMessage" runat="server" Visible="false" />
<asp:Label ID="Rdlc_Report" runat="server" Visible="false" />
<asp:CheckBox ID="IsTMS" runat="server" Visible="false" />
<asp:LinkButton ID="lnkExportData" runat="server" Text="Export" />
<asp:Panel ID="export" runat="server">
  <asp:TextBox ID="txtFileName" runat="server" />
  <asp:DropDownList ID="ddlExportTo" runat="server">
    <asp:ListItem Value=".xls">Excel</asp:ListItem><asp:ListItem Value=".doc">Word</asp:ListItem><asp:ListItem Value=".csv">CSV</asp:ListItem><asp:ListItem Value=".txt">Text</asp:ListItem><asp:ListItem Value=".pdf">PDF</asp:ListItem>
  </asp:DropDownList>
  <asp:Button ID="btnExport" runat="server" Text="Export" OnClick="btnExport_Click" />
  <asp:Button ID="btnCancel" runat="server" Text="Cancel" OnClick="btnCancel_Click" />
</asp:Panel>
<cc1:ModalPopupExtender ID="ModalPopupExtender1" runat="server" TargetControlID="lnkExportData" PopupControlID="export" />
<asp:GridView ID="gvLogTable" runat="server" AllowSorting="true" OnSorting="gvLogTable_Sorting" OnRowCreated="gvLogTable_RowCreated">
  <Columns>
    <asp:TemplateField HeaderText="Sr.No."><ItemTemplate><%# Container.DataItemIndex + 1 %></ItemTemplate></asp:TemplateField>
    <asp:HyperLinkField HeaderText="Link" DataNavigateUrlFields="Link" Text="Open" Visible="false" />
  </Columns>
</asp:GridView>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" OnRowDataBound="GridView1_RowDataBound" OnRowCreated="GridView1_RowCreated" />
<rsweb:ReportViewer ID="ReportViewer1" runat="server" />
</form>
</body>
</html>

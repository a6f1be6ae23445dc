<%@ Page Language="C#" Inherits="AttendancePreviewReport" EnableEventValidation="false" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<html>
<head runat="server"><title></title></head>
<body>
<form id="form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<asp:Label ID="lblMessage" runat="server" />
<asp:HyperLink ID="lnkExportData" runat="server" NavigateUrl="#" Text="Export" />
<asp:GridView ID="gvLogTable" runat="server" AllowPaging="true" PageSize="50" AllowSorting="true" OnPageIndexChanging="gvLogTable_PageIndexChanging"
  OnRowDataBound="gvLogTable_RowDataBound" OnRowEditing="gvLogTable_RowEditing" OnRowDeleting="gvLogTable_RowDeleting" OnSorting="gvLogTable_Sorting" OnDataBound="gvLogTable_DataBound" />
<cc1:ModalPopupExtender ID="ModalPopupExtender1" runat="server" TargetControlID="lnkExportData" PopupControlID="export" CancelControlID="btnCancel" />
<div id="export" runat="server">
<asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
  <asp:Label ID="Label1" runat="server" Text="Export" />
  <asp:Label ID="Label2" runat="server" Text="Export To" />
  <asp:DropDownList ID="ddlExportTo" runat="server">
    <asp:ListItem Value=".xls">Excel</asp:ListItem><asp:ListItem Value=".doc">Word</asp:ListItem><asp:ListItem Value=".ppt">Power Point</asp:ListItem>
    <asp:ListItem Value=".txt">Text</asp:ListItem><asp:ListItem Value=".csv">CSV</asp:ListItem><asp:ListItem Value=".pdf">PDF</asp:ListItem>
  </asp:DropDownList>
  <asp:Label ID="Label3" runat="server" Text="File Name" />
  <asp:TextBox ID="txtFileName" runat="server" />
  <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="txtFileName" ValidationGroup="export" />
</ContentTemplate></asp:UpdatePanel>
<asp:Button ID="btnExport" runat="server" Text="Export" ValidationGroup="export" OnClick="btnExport_Click" />
<asp:Button ID="btnCancel" runat="server" Text="Cancel" CausesValidation="false" OnClick="btnCancel_Click" />
</div>
<asp:UpdateProgress ID="UpdateProgress1" runat="server" AssociatedUpdatePanelID="UpdatePanel1"><ProgressTemplate>...</ProgressTemplate></asp:UpdateProgress>
</form>
</body>
</html>

<%@ Page Language="C#" Inherits="cp_PreviewReport1" EnableEventValidation="false" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<html>
<body>
<form id="form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<asp:Label ID="lblMessage" runat="server" />
<asp:LinkButton ID="lnkExportData" runat="server" Text="Export" />
<asp:GridView ID="gvLogTable" runat="server" AllowPaging="true" AllowSorting="true" OnPageIndexChanging="gvLogTable_PageIndexChanging" OnRowDataBound="gvLogTable_RowDataBound" OnRowEditing="gvLogTable_RowEditing" OnRowDeleting="gvLogTable_RowDeleting" OnSorting="gvLogTable_Sorting">
<Columns>
<asp:TemplateField><ItemTemplate><asp:CheckBox ID="chkSelect" runat="server" /></ItemTemplate></asp:TemplateField>
<asp:CommandField ShowEditButton="true" />
<asp:CommandField ShowDeleteButton="true" DeleteText="View" />
</Columns>
</asp:GridView>
<asp:Panel ID="pnlExport" runat="server">
<asp:TextBox ID="txtFileName" runat="server" />
<asp:DropDownList ID="ddlExportTo" runat="server"><asp:ListItem Value=".xls" Text="Excel" /><asp:ListItem Value=".doc" Text="Word" /><asp:ListItem Value=".csv" Text="CSV" /><asp:ListItem Value=".txt" Text="Text" /><asp:ListItem Value=".pdf" Text="PDF" /></asp:DropDownList>
<asp:Button ID="btnExport" runat="server" Text="Export" OnClick="btnExport_Click" />
<asp:Button ID="btnCancel" runat="server" Text="Cancel" OnClick="btnCancel_Click" />
</asp:Panel>
<cc1:ModalPopupExtender ID="ModalPopupExtender1" runat="server" TargetControlID="lnkExportData" PopupControlID="pnlExport" />
</form>
</body>
</html>

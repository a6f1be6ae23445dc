<%@ Page Language="C#" Inherits="cp_previewpbxreport_new" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<html>
<body>
<form id="form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<asp:Label ID="lblMessage" runat="server" />
<asp:LinkButton ID="lnkExportData" runat="server" Text="Export" Visible="false" />
<asp:Button ID="btnDownload" runat="server" Text="Download" Visible="false" OnClick="btnDownload_Click" />
<asp:GridView ID="gvLogTable" runat="server" OnPageIndexChanging="gvLogTable_PageIndexChanging">
<Columns><asp:TemplateField>
<HeaderTemplate><asp:CheckBox ID="chkSelectAll" runat="server" AutoPostBack="true" OnCheckedChanged="chkSelectAll_CheckedChanged" /></HeaderTemplate>
<ItemTemplate><asp:CheckBox ID="chkSelect" runat="server" /><asp:LinkButton ID="playFile" runat="server" OnClick="playFile_Click" /></ItemTemplate>
</asp:TemplateField></Columns>
</asp:GridView>
<asp:Panel ID="pnlExport" runat="server">
<asp:TextBox ID="txtFileName" runat="server" />
<asp:DropDownList ID="ddlExportTo" runat="server"><asp:ListItem Value=".xls" Text="Excel" /><asp:ListItem Value=".doc" Text="Word" /></asp:DropDownList>
<asp:Button ID="btnExport" runat="server" Text="Export" OnClick="btnExport_Click" />
<asp:Button ID="btnCancel" runat="server" Text="Cancel" OnClick="btnCancel_Click" />
</asp:Panel>
<cc1:ModalPopupExtender ID="ModalPopupExtender1" runat="server" TargetControlID="lnkExportData" PopupControlID="pnlExport" />
</form>
</body>
</html>

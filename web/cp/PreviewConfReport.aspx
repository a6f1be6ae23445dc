<%@ Page Language="C#" Inherits="cp_PreviewConfReport" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<html>
<body>
<form id="form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<asp:Label ID="lblMessage" runat="server" />
<asp:Label ID="lblPid" runat="server" Visible="false" />
<asp:Label ID="WaveFileAddress" runat="server" Visible="false" />
<asp:Label ID="sIpPBXAddress" runat="server" Visible="false" />
<asp:Label ID="PBX_Public_IP" runat="server" Visible="false" />
<asp:Label ID="Recording_Backup_Path" runat="server" Visible="false" />
<asp:Label ID="Process_Recording_Folder" runat="server" Visible="false" />
<asp:Label ID="APIRESP" runat="server" Visible="false" />
<asp:Button ID="btnDownload" runat="server" Text="Download" OnClick="btnDownload_Click" />
<asp:LinkButton ID="lnkDownloadZip" runat="server" Text="Download Zip" Visible="false" OnClick="lnkDownloadZip_Click" />
<asp:GridView ID="gvLogTable" runat="server" OnPageIndexChanging="gvLogTable_PageIndexChanging" OnRowEditing="gvLogTable_RowEditing" OnRowDeleting="gvLogTable_RowDeleting">
<Columns><asp:TemplateField>
<HeaderTemplate><asp:CheckBox ID="chkSelectAll" runat="server" AutoPostBack="true" OnCheckedChanged="chkSelectAll_CheckedChanged" /></HeaderTemplate>
<ItemTemplate><asp:CheckBox ID="chkSelect" runat="server" /><asp:HiddenField ID="refile" runat="server" Value='<%# Eval("rec_file_name") %>' /><asp:LinkButton ID="playFile" runat="server" OnClick="playFile_Click" /></ItemTemplate>
</asp:TemplateField>
<asp:CommandField ShowEditButton="true" />
<asp:CommandField ShowDeleteButton="true" DeleteText="View" />
</Columns>
</asp:GridView>
<asp:Panel ID="pnlExport" runat="server">
<asp:TextBox ID="txtFileName" runat="server" />
<asp:DropDownList ID="ddlExportTo" runat="server"><asp:ListItem Value=".xls" Text="Excel" /><asp:ListItem Value=".doc" Text="Word" /></asp:DropDownList>
<asp:Button ID="btnExport" runat="server" Text="Export" OnClick="btnExport_Click" />
<asp:Button ID="btnCancel" runat="server" Text="Cancel" OnClick="btnCancel_Click" />
</asp:Panel>
<asp:Panel ID="pnlPlay" runat="server"><asp:ImageButton ID="ImageButton2" runat="server" /><asp:GridView ID="GridView1" runat="server" /></asp:Panel>
<asp:HiddenField ID="hfPlay" runat="server" />
<cc1:ModalPopupExtender ID="ModalPopupExtender2" runat="server" TargetControlID="hfPlay" PopupControlID="pnlPlay" CancelControlID="ImageButton2" />
</form>
</body>
</html>

<%@ Page Language="C#" Inherits="PreviewRecReport" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<html>
<body>
<form id="form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
<asp:Label ID="lblMessage" runat="server" />
<asp:Label ID="lblPid" runat="server" Visible="false" />
<asp:Label ID="WaveFileAddress" runat="server" Visible="false" />
<asp:Label ID="sIpPBXAddress" runat="server" Visible="false" />
<asp:Label ID="Recording_Backup_Path" runat="server" Visible="false" />
<asp:Label ID="Process_Recording_Folder" runat="server" Visible="false" />
<asp:Label ID="PBX_Public_IP" runat="server" Visible="false" />
<asp:HyperLink ID="lnkExportData" runat="server" Text="Export" Visible="false" />
<asp:Button ID="btnDownload" runat="server" Text="Download" Visible="false" OnClick="btnDownload_Click" />
<asp:LinkButton ID="lnkDownloadZip" runat="server" Text="Download Zip" Visible="false" OnClick="lnkDownloadZip_Click" />
<asp:PlaceHolder ID="PlaceHolder1" runat="server" />
<asp:GridView ID="gvLogTable" runat="server" OnPageIndexChanging="gvLogTable_PageIndexChanging" OnRowEditing="gvLogTable_RowEditing" OnRowDeleting="gvLogTable_RowDeleting">
<Columns><asp:TemplateField>
<HeaderTemplate><asp:CheckBox ID="chkSelectAll" runat="server" AutoPostBack="true" OnCheckedChanged="chkSelectAll_CheckedChanged" /></HeaderTemplate>
<ItemTemplate><asp:CheckBox ID="chkSelect" runat="server" /><asp:LinkButton ID="playFile" runat="server" Text="Play" ToolTip='<%# Eval("CRM_UNIQUE_ID") %>' OnClick="playFile_Click" /></ItemTemplate>
</asp:TemplateField>
<asp:CommandField ShowEditButton="true" />
<asp:CommandField ShowDeleteButton="true" DeleteText="View" />
</Columns>
</asp:GridView>
<div id="UpdateProgress1" runat="server"></div>
</ContentTemplate></asp:UpdatePanel>
<div id="export" runat="server">
<asp:Label ID="Label1" runat="server" />
<asp:Label ID="Label2" runat="server" />
<asp:Label ID="Label3" runat="server" />
<asp:TextBox ID="txtFileName" runat="server" />
<asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="txtFileName" ValidationGroup="export" />
<asp:DropDownList ID="ddlExportTo" runat="server"><asp:ListItem Value=".xls" Text="Excel" /><asp:ListItem Value=".doc" Text="Word" /></asp:DropDownList>
<asp:Button ID="btnExport" runat="server" Text="Export" ValidationGroup="export" OnClick="btnExport_Click" />
<asp:Button ID="btnCancel" runat="server" Text="Cancel" CausesValidation="false" OnClick="btnCancel_Click" />
</div>
<cc1:ModalPopupExtender ID="ModalPopupExtender1" runat="server" TargetControlID="lnkExportData" PopupControlID="export" />
<asp:Panel ID="pnlPlay" runat="server">
<asp:Label ID="lblItem" runat="server" />
<asp:ImageButton ID="ImageButton2" runat="server" />
<asp:GridView ID="GridView1" runat="server" />
</asp:Panel>
<cc1:ModalPopupExtender ID="ModalPopupExtender2" runat="server" TargetControlID="lblItem" PopupControlID="pnlPlay" CancelControlID="ImageButton2" />
</form>
</body>
</html>

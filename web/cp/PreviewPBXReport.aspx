<%@ Page Language="C#" Inherits="cp_PreviewPBXReport" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<html>
<body>
<form id="form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<asp:Label ID="lblMessage" runat="server" />
<asp:Label ID="lblPid" runat="server" Visible="false" />
<asp:Label ID="WaveFileAddress" runat="server" Visible="false" /><asp:Label ID="sIpPBXAddress" runat="server" Visible="false" /><asp:Label ID="PBX_Public_IP" runat="server" Visible="false" />
<asp:Label ID="Recording_Backup_Path" runat="server" Visible="false" /><asp:Label ID="Video_Call_API" runat="server" Visible="false" /><asp:Label ID="Process_Recording_Folder" runat="server" Visible="false" />
<asp:LinkButton ID="lnkExportData" runat="server" Text="Export" Visible="false" />
<asp:Button ID="btnDownload" runat="server" Text="Download" Visible="false" OnClick="btnDownload_Click" />
<asp:LinkButton ID="lnkDownloadZip" runat="server" Text="Download Zip" Visible="false" OnClick="lnkDownloadZip_Click" />
<asp:GridView ID="gvLogTable" runat="server" OnPageIndexChanging="gvLogTable_PageIndexChanging" OnRowEditing="gvLogTable_RowEditing" OnRowDeleting="gvLogTable_RowDeleting">
<Columns><asp:TemplateField>
<HeaderTemplate><asp:CheckBox ID="chkSelectAll" runat="server" AutoPostBack="true" OnCheckedChanged="chkSelectAll_CheckedChanged" /></HeaderTemplate>
<ItemTemplate><asp:CheckBox ID="chkSelect" runat="server" Visible='<%# Eval("Recorded") %>' /><asp:LinkButton ID="playFile" runat="server" Text="Play" Visible='<%# Eval("Recorded") %>' CommandArgument='<%# Eval("Unique_Id") %>' ToolTip='<%# Eval("CRM_Unique_Id") %>' OnClick="playFile_Click" /></ItemTemplate>
</asp:TemplateField>
<asp:CommandField ShowEditButton="true" />
<asp:CommandField ShowDeleteButton="true" DeleteText="View" />
</Columns>
</asp:GridView>
<asp:Panel ID="pnlExport" runat="server">
<asp:TextBox ID="txtFileName" runat="server" />
<asp:DropDownList ID="ddlExportTo" runat="server"><asp:ListItem Value=".xls" Text="Excel" /><asp:ListItem Value=".doc" Text="Word" /><asp:ListItem Value=".csv" Text="CSV" /></asp:DropDownList>
<asp:Button ID="btnExport" runat="server" Text="Export" OnClick="btnExport_Click" />
<asp:Button ID="btnCancel" runat="server" Text="Cancel" OnClick="btnCancel_Click" />
</asp:Panel>
<cc1:ModalPopupExtender ID="ModalPopupExtender1" runat="server" TargetControlID="lnkExportData" PopupControlID="pnlExport" />
<asp:Panel ID="pnlPlay" runat="server">
<asp:Label ID="APIRESP" runat="server" />
<asp:GridView ID="GridView1" runat="server" OnRowDataBound="GridView1_RowDataBound">
<Columns><asp:TemplateField><ItemTemplate><audio id="audiocontrol" runat="server" src='<%# Eval("WaveFileAddress") %>' controls="controls"></audio><video id="videocontrol" runat="server" src='<%# Eval("WaveFileAddress") %>' controls="controls"></video></ItemTemplate></asp:TemplateField></Columns>
</asp:GridView>
</asp:Panel>
<asp:HiddenField ID="hfPlay" runat="server" />
<cc1:ModalPopupExtender ID="ModalPopupExtender2" runat="server" TargetControlID="hfPlay" PopupControlID="pnlPlay" />
</form>
</body>
</html>

<%@ Page Language="C#" Inherits="Admin_LiveMonitoring" %>
<html><head runat="server"><title>Live Monitoring</title></head><body><form id="form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" EnablePageMethods="true" />
<asp:HiddenField ID="EnableSignalr" runat="server" />
<asp:HiddenField ID="CanLogout" runat="server" />
<asp:Label ID="lblAddRight" runat="server" Visible="false" />
<asp:Label ID="lblEditRight" runat="server" Visible="false" />
<asp:Label ID="lblDelRight" runat="server" Visible="false" />
<asp:ListBox ID="Process_Name" runat="server" SelectionMode="Multiple" AutoPostBack="true" OnSelectedIndexChanged="ddlProcessName_SelectedIndexChanged" />
<asp:ListBox ID="Campaign_Name" runat="server" SelectionMode="Multiple" />
</form></body></html>

<%@ Page Language="C#" Inherits="DataManagement3" %>
<html><head runat="server"><title>Data Management</title></head><body><form id="form1" runat="server">
<asp:ScriptManager runat="server" />
<asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
<asp:Panel ID="ShowError" runat="server"><asp:Label ID="ErrorMessage" runat="server" /></asp:Panel>
<asp:Label ID="lblAddRight" runat="server" /><asp:Label ID="lblEditRight" runat="server" /><asp:Label ID="lblDelRight" runat="server" />
<asp:DropDownList ID="ddlProcessName" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlProcessName_SelectedIndexChanged" />
<asp:DropDownList ID="ddlEntryName" runat="server" AutoPostBack="true" />
<asp:TextBox ID="txtPhoneNo" runat="server" AutoPostBack="true" />
<asp:Label ID="lblMaster_Id" runat="server" /><asp:Label ID="lblLog_Id" runat="server" />
<asp:GridView ID="GVDetails" runat="server">
<Columns><asp:TemplateField><ItemTemplate><asp:CheckBox ID="SelectAll" runat="server" ToolTip='<%# Eval("Log_Id") %>' AutoPostBack="true" /></ItemTemplate></asp:TemplateField></Columns>
</asp:GridView>
<asp:PlaceHolder ID="PlaceHolder_MasterEntry" runat="server" />
<asp:PlaceHolder ID="PlaceHolder_LogEntry" runat="server" />
<asp:Button ID="btnUpdate" runat="server" Text="Update" OnClick="btnUpdate_Click" />
</ContentTemplate></asp:UpdatePanel>
</form></body></html>

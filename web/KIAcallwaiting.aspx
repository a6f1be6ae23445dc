<%@ Page Language="C#" Inherits="KIAcallwaiting" %>
<html>
<head runat="server"><title></title></head>
<body>
<form id="form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<asp:Label ID="WatchTime" runat="server" />
<asp:Label ID="IdSANStateTime" runat="server" />
<asp:TextBox ID="txtExtensionNo" runat="server" />
<asp:Button ID="btnAutoSave" runat="server" Text="Save" OnClick="btnAutoSave_Click" />
</form>
</body>
</html>

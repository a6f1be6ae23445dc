<%@ Page Language="C#" Inherits="AgentNotepad" %>
<html>
<head runat="server"><title></title></head>
<body>
<form id="form1" runat="server">
<asp:TextBox ID="txtNotepad" runat="server" TextMode="MultiLine" />
<asp:Button ID="btnSave" runat="server" Text="Save" OnClick="btnSave_Click" />
<asp:Label ID="lblMessage" runat="server" />
</form>
</body>
</html>

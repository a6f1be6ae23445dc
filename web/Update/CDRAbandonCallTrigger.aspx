<%@ Page Language="C#" Inherits="Update_CDRAbandonCallTrigger" %>
<html>
<body>
<form id="form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<asp:Button ID="btnGenerateTrigger" runat="server" Text="Generate Trigger" OnClick="btnGenerateTrigger_Click" />
<asp:Label ID="lblMsg" runat="server" />
<asp:GridView ID="GridView1" runat="server" />
<asp:UpdateProgress ID="UpdateProgress1" runat="server"><ProgressTemplate>...</ProgressTemplate></asp:UpdateProgress>
</form>
</body>
</html>

<%@ Page Language="C#" Inherits="AgentChat" %>
<html><body><form id="form1" runat="server">
  <asp:ScriptManager runat="server" EnablePageMethods="true" />
  <div id="msgbox" runat="server"></div>
  <asp:TextBox ID="TxtMsg" runat="server" /><asp:HiddenField ID="lblId" runat="server" />
</form></body></html>

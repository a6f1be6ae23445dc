<%@ Page Language="C#" Inherits="Chat_Chat" %>
<html><body><form id="form1" runat="server">
  <asp:ScriptManager runat="server" EnablePageMethods="true" />
  <asp:HiddenField ID="lblId" runat="server" />
</form></body></html>

<%@ Page Language="C#" Inherits="PNSAPI" %>
<form runat="server"><asp:ScriptManager ID="ScriptManager1" runat="server" /></form>

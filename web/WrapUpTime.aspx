<%@ Page Language="C#" Inherits="WrapUpTime" %>
<form runat="server"><asp:ScriptManager ID="ScriptManager1" runat="server" EnablePageMethods="true" /></form>

<%@ Page Language="C#" Inherits="BravaLor" %>
<form id="form1" runat="server"><asp:GridView ID="gvData" runat="server" /></form>

<%@ Page Language="C#" Inherits="Details" %>
<html><head runat="server"><title></title></head><body>
<form id="form1" runat="server">
    <asp:GridView ID="gvDetails" runat="server" />
</form>
</body></html>

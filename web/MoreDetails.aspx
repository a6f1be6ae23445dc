<%@ Page Language="C#" Inherits="MoreDetails" %>
<html><head runat="server"><title></title></head><body><form id="form1" runat="server">
  <asp:PlaceHolder ID="PlaceHolder_Log" runat="server" />
</form></body></html>

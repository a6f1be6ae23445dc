<%@ Page Language="C#" Inherits="SearchCouponDetails" %>
<html><head runat="server"><title>Search Coupon Details</title></head><body><form id="form1" runat="server">
  <asp:ScriptManager ID="ScriptManager1" runat="server" EnablePageMethods="true" />
</form></body></html>

<%@ Page Language="C#" Inherits="IxneBex_PremiumCalculator" %>
<html><body><form id="form1" runat="server">
  <asp:DropDownList ID="ddlProductList" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlProductList_SelectedIndexChanged" />
  <asp:DropDownList ID="ddlSum_Insured" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlSum_Insured_SelectedIndexChanged" />
  <asp:DropDownList ID="ddlFamily_Size" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlFamily_Size_SelectedIndexChanged" />
  <asp:DropDownList ID="ddlAge_Group" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlAge_Group_SelectedIndexChanged" />
  <asp:TextBox ID="txtPremium" runat="server" />
</form></body></html>

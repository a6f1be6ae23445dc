<%@ Page Language="C#" Inherits="PelrotorStoreSearch" %>
<html><body><form runat="server">
  <asp:ScriptManager runat="server" />
  <asp:DropDownList ID="ddlentity" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddl_State_SelectedIndexChanged" />
  <asp:DropDownList ID="ddl_State" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddl_State_SelectedIndexChanged" />
  <asp:DropDownList ID="ddl_City" runat="server" />
  <asp:TextBox ID="txt_PinCode" runat="server" />
  <asp:Button ID="btn_Hospital_Search" runat="server" OnClick="btn_Hospital_Search_Click" />
  <asp:Label ID="lblMsg" runat="server" />
  <asp:GridView ID="GridView1" runat="server" />
</form></body></html>

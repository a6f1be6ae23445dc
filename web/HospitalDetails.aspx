<%@ Page Language="C#" Inherits="HospitalDetails" %>
<html><body><form id="form1" runat="server">
  <asp:DropDownList ID="ddlState_Name" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlState_Name_SelectedIndexChanged" />
  <asp:DropDownList ID="ddlCity_Name" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlCity_Name_SelectedIndexChanged" />
  <asp:DropDownList ID="ddlHospital_Name" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlHospital_Name_SelectedIndexChanged" />
  <asp:TextBox ID="txtAddress" runat="server" TextMode="MultiLine" />
</form></body></html>

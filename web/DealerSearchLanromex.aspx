<%@ Page Language="C#" Inherits="DealerSearchLanromex" %>
<html><body><form id="form1" runat="server">
  <asp:Label ID="lblMasterId" runat="server" />
  <asp:DropDownList ID="ddlStateMaster" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlStateMaster_SelectedIndexChanged" />
  <asp:DropDownList ID="ddlCityMaster" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlCityMaster_SelectedIndexChanged" />
  <asp:GridView ID="gvData" runat="server">
    <Columns><asp:TemplateField><ItemTemplate><asp:CheckBox ID="CheckBox2" runat="server" ToolTip='<%# Eval("Master_Id") %>' /></ItemTemplate></asp:TemplateField></Columns>
  </asp:GridView>
  <asp:Button ID="btnSubmit" runat="server" Text="Submit" OnClick="btnSubmit_Click" />
  <asp:Label ID="lblMessage" runat="server" />
</form></body></html>

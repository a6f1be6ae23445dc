<%@ Page Language="C#" Inherits="ModelSearchLanromex" %>
<html><body><form id="form1" runat="server">
  <asp:Label ID="lblMasterId" runat="server" />
  <asp:SqlDataSource ID="sdsModel" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString %>" SelectCommand="SELECT Pid, Process_Name FROM Process ORDER BY Process_Name" />
  <asp:DropDownList ID="ddlModelMaster" runat="server" AutoPostBack="true" AppendDataBoundItems="true" DataSourceID="sdsModel" DataTextField="Process_Name" DataValueField="Pid" OnSelectedIndexChanged="ddlModelMaster_SelectedIndexChanged"><asp:ListItem>--Select--</asp:ListItem></asp:DropDownList>
  <asp:DropDownList ID="ddlStateMaster" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlStateMaster_SelectedIndexChanged" />
  <asp:DropDownList ID="ddlCityMaster" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlCityMaster_SelectedIndexChanged" />
  <asp:DropDownList ID="ddlColorMaster" runat="server" />
  <asp:GridView ID="gvData" runat="server" />
</form></body></html>

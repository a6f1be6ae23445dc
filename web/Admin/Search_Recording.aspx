<%@ Page Language="C#" MasterPageFile="~/Administrator/MasterPage.master" Inherits="Admin_Search_Recording" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
  <asp:Label ID="lblfromdate" runat="server" Text="From" /><asp:TextBox ID="txtfromdate" runat="server" /><cc1:CalendarExtender ID="CalendarExtender1" runat="server" TargetControlID="txtfromdate" Format="dd/MM/yyyy" />
  <asp:Label ID="lbltodate" runat="server" Text="To" /><asp:TextBox ID="txttodate" runat="server" /><cc1:CalendarExtender ID="CalendarExtender2" runat="server" TargetControlID="txttodate" Format="dd/MM/yyyy" />
  <asp:Label ID="lblprocess" runat="server" Text="Process" /><asp:DropDownList ID="ddlprocess" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlprocess_SelectedIndexChanged" />
  <asp:Label ID="lblcampaign" runat="server" Text="Campaign" /><asp:DropDownList ID="ddlcampaign" runat="server" />
  <asp:Label ID="Label1" runat="server" Text="Unique Id" /><asp:TextBox ID="txtuniqueid" runat="server" />
  <asp:Button ID="btnsearch" runat="server" Text="Search" OnClick="btnsearch_Click" />
  <asp:Button ID="btndownload" runat="server" Text="Download" />
</ContentTemplate></asp:UpdatePanel>
<asp:UpdatePanel ID="UpdatePanel2" runat="server"><ContentTemplate>
  <asp:GridView ID="gvrecoding" runat="server" />
</ContentTemplate></asp:UpdatePanel>
</asp:Content>

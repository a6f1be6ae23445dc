<%@ Page Language="C#" MasterPageFile="~/Administrator/MasterPage.master" Inherits="Admin_User_Log_Report" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
  <asp:DropDownList ID="ddlFromDate" runat="server"><asp:ListItem Value="&gt;=">&gt;=</asp:ListItem><asp:ListItem Value="=">=</asp:ListItem><asp:ListItem Value="&lt;=">&lt;=</asp:ListItem></asp:DropDownList>
  <asp:TextBox ID="Rec_Dt_From" runat="server" />
  <cc1:CalendarExtender ID="Rec_Dt_From_CalendarExtender" runat="server" TargetControlID="Rec_Dt_From" Format="dd/MM/yyyy" />
  <asp:DropDownList ID="ddlToDate" runat="server"><asp:ListItem Value="&lt;=">&lt;=</asp:ListItem><asp:ListItem Value="=">=</asp:ListItem><asp:ListItem Value="&gt;=">&gt;=</asp:ListItem></asp:DropDownList>
  <asp:TextBox ID="Rec_Dt_To" runat="server" />
  <cc1:CalendarExtender ID="Rec_Dt_To_CalendarExtender" runat="server" TargetControlID="Rec_Dt_To" Format="dd/MM/yyyy" />
  <asp:DropDownList ID="User_Name" runat="server" />
  <asp:TextBox ID="Desc" runat="server" />
  <asp:ImageButton ID="btnSearch" runat="server" OnClick="btnSearch_Click" />
  <asp:GridView ID="GridView1" runat="server" />
  <asp:Panel ID="pnlItemImage" runat="server"><asp:Image ID="ItemImage" runat="server" /></asp:Panel>
  <asp:Label ID="lblCurrentPosition" runat="server" Visible="false" />
  <asp:Label ID="lblRowId" runat="server" Visible="false" />
  <asp:Label ID="lblMode" runat="server" Visible="false" />
  <asp:Label ID="lblAddRight" runat="server" Visible="false" />
  <asp:Label ID="lblEditRight" runat="server" Visible="false" />
  <asp:Label ID="lblDelRight" runat="server" Visible="false" />
</asp:Content>

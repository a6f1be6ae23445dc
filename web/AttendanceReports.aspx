<%@ Page Language="C#" MasterPageFile="~/Administrator/MasterPage.master" Inherits="AttendanceReports" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
  <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
    <asp:ListBox ID="Group_Id" runat="server" SelectionMode="Multiple" />
    <asp:DropDownList ID="Date_Month" runat="server">
      <asp:ListItem Value="1">January</asp:ListItem><asp:ListItem Value="2">February</asp:ListItem><asp:ListItem Value="3">March</asp:ListItem>
      <asp:ListItem Value="4">April</asp:ListItem><asp:ListItem Value="5">May</asp:ListItem><asp:ListItem Value="6">June</asp:ListItem>
      <asp:ListItem Value="7">July</asp:ListItem><asp:ListItem Value="8">August</asp:ListItem><asp:ListItem Value="9">September</asp:ListItem>
      <asp:ListItem Value="10">October</asp:ListItem><asp:ListItem Value="11">November</asp:ListItem><asp:ListItem Value="12">December</asp:ListItem>
    </asp:DropDownList>
    <asp:DropDownList ID="Date_Year" runat="server" />
    <asp:RadioButtonList ID="ReportTo" runat="server">
      <asp:ListItem Selected="True">Preview</asp:ListItem><asp:ListItem>Excel</asp:ListItem>
    </asp:RadioButtonList>
    <asp:Button ID="btnSearch" runat="server" Text="Search" OnClick="btnSearch_Click" />
    <asp:Label ID="lblCurrentPosition" runat="server" Text="1" Visible="false" />
    <asp:Label ID="lblRowId" runat="server" Text="0" Visible="false" />
    <asp:Label ID="lblMode" runat="server" Visible="false" />
    <asp:Label ID="lblAddRight" runat="server" Visible="false" />
    <asp:Label ID="lblEditRight" runat="server" Visible="false" />
    <asp:Label ID="lblDelRight" runat="server" Visible="false" />
  </ContentTemplate></asp:UpdatePanel>
</asp:Content>

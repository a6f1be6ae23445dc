<%@ Page Language="C#" MasterPageFile="~/Administrator/MasterPage.master" Inherits="TicketReport" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
  <asp:ScriptManagerProxy ID="ScriptManagerProxy1" runat="server" />
  <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
    <asp:Label ID="Label1" runat="server" /><asp:Label ID="Label2" runat="server" /><asp:Label ID="Label21" runat="server" />
    <asp:DropDownList ID="Process_Name" runat="server" />
    <asp:TextBox ID="Ticket_Id" runat="server" />
    <asp:TextBox ID="Email_From" runat="server" />
    <asp:DropDownList ID="Agent_Name" runat="server" />
    <asp:TextBox ID="From_Date" runat="server" />
    <cc1:CalendarExtender ID="CalendarExtender1" runat="server" TargetControlID="From_Date" Format="dd/MM/yyyy" />
    <asp:DropDownList ID="ddlFromhh" runat="server"><asp:ListItem>00</asp:ListItem><asp:ListItem>12</asp:ListItem><asp:ListItem>23</asp:ListItem></asp:DropDownList>
    <asp:DropDownList ID="ddlfrommm" runat="server"><asp:ListItem>00</asp:ListItem><asp:ListItem>30</asp:ListItem><asp:ListItem>59</asp:ListItem></asp:DropDownList>
    <asp:TextBox ID="To_Date" runat="server" />
    <cc1:CalendarExtender ID="CalendarExtender2" runat="server" TargetControlID="To_Date" Format="dd/MM/yyyy" />
    <asp:DropDownList ID="ddltohh" runat="server"><asp:ListItem>00</asp:ListItem><asp:ListItem>12</asp:ListItem><asp:ListItem>23</asp:ListItem></asp:DropDownList>
    <asp:DropDownList ID="ddlTomm" runat="server"><asp:ListItem>00</asp:ListItem><asp:ListItem>30</asp:ListItem><asp:ListItem>59</asp:ListItem></asp:DropDownList>
    <asp:RadioButtonList ID="rdoReportType" runat="server">
      <asp:ListItem Selected="True">Ticket Summery</asp:ListItem><asp:ListItem>Ticket Summery Date Wise</asp:ListItem><asp:ListItem>Ticket Summery Agent Wise</asp:ListItem><asp:ListItem>Ticket Detail</asp:ListItem>
    </asp:RadioButtonList>
    <asp:Button ID="btnSubmit" runat="server" Text="Submit" OnClick="btnSubmit_Click" />
    <asp:Button ID="btnReset" runat="server" Text="Reset" OnClick="btnReset_Click" />
    <asp:Label ID="lblMessage" runat="server" />
    <asp:Label ID="lblCurrentPosition" runat="server" Text="1" Visible="false" />
    <asp:Label ID="lblRowId" runat="server" Text="0" Visible="false" />
    <asp:Label ID="lblMode" runat="server" Visible="false" />
    <asp:Label ID="lblAddRight" runat="server" Visible="false" />
    <asp:Label ID="lblEditRight" runat="server" Visible="false" />
    <asp:Label ID="lblDelRight" runat="server" Visible="false" />
  </ContentTemplate></asp:UpdatePanel>
</asp:Content>

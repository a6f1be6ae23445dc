<%@ Page Language="C#" Inherits="TMSSearchTickets" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<html><head id="Head" runat="server"><title>Search Tickets</title></head><body><form id="form1" runat="server">
  <asp:ScriptManager ID="ScriptManager1" runat="server" />
  <asp:Image ID="Company_Logo" runat="server" /><asp:LoginName ID="LoginName1" runat="server" /><asp:Label ID="lblSoftwareVersion" runat="server" />
  <asp:HyperLink ID="HyperLink2" runat="server" /><asp:HyperLink ID="HyperLink1" runat="server" /><asp:HyperLink ID="Report" runat="server" /><asp:HyperLink ID="HyperLink3" runat="server" />
  <asp:LoginStatus ID="LoginStatus2" runat="server" OnLoggingOut="LoginStatus2_LoggingOut" /><asp:LinkButton ID="LinkButton1" runat="server" />
  <asp:UpdatePanel ID="UpdatePanel2" runat="server"><ContentTemplate>
    <asp:TextBox ID="Ticket_Id" runat="server" /><asp:TextBox ID="Customer_id" runat="server" />
    <asp:TextBox ID="Start_Date" runat="server" /><cc1:CalendarExtender ID="CalendarExtender1" runat="server" TargetControlID="Start_Date" />
    <asp:TextBox ID="Start_Date_to" runat="server" /><cc1:CalendarExtender ID="Start_Date_To_CalendarExtender" runat="server" TargetControlID="Start_Date_to" />
    <asp:DropDownList ID="Ticket_Status" runat="server" /><asp:DropDownList ID="Ticket_Priority" runat="server" />
    <asp:DropDownList ID="Ticket_Queue" runat="server" /><asp:DropDownList ID="Agent_Name" runat="server" />
    <asp:TextBox ID="FollowUpDateFrom" runat="server" /><cc1:CalendarExtender ID="FollowUpDateFrom_CalendarExtender" runat="server" TargetControlID="FollowUpDateFrom" />
    <asp:TextBox ID="FollowUpDateTo" runat="server" /><cc1:CalendarExtender ID="FollowUpDateTo_CalendarExtender" runat="server" TargetControlID="FollowUpDateTo" />
    <asp:DropDownList ID="Category" runat="server" AutoPostBack="true" OnSelectedIndexChanged="Category_SelectedIndexChanged" />
    <asp:DropDownList ID="SUB_Category" runat="server" />
    <asp:TextBox ID="Phone_No" runat="server" />
    <asp:RadioButtonList ID="rdoClosed" runat="server"><asp:ListItem Selected="True">All</asp:ListItem><asp:ListItem>Open</asp:ListItem><asp:ListItem>Closed</asp:ListItem></asp:RadioButtonList>
    <asp:RadioButtonList ID="rdoLocked" runat="server"><asp:ListItem Selected="True">All</asp:ListItem><asp:ListItem>Locked</asp:ListItem><asp:ListItem>Unlocked</asp:ListItem></asp:RadioButtonList>
    <asp:RadioButtonList ID="rdoAssigned" runat="server"><asp:ListItem Selected="True">All</asp:ListItem><asp:ListItem>Assigned</asp:ListItem><asp:ListItem>Unassigned</asp:ListItem></asp:RadioButtonList>
    <asp:Button ID="btnSearch" runat="server" Text="Search" OnClick="btnSearch_Click" /><asp:Button ID="btnReset" runat="server" Text="Reset" />
    <div id="ShowError" runat="server" visible="false"><asp:Label ID="ErrorMessage" runat="server" /></div>
    <asp:Panel ID="Panel1" runat="server"><asp:GridView ID="gvSearchResult" runat="server" /></asp:Panel>
  </ContentTemplate></asp:UpdatePanel>
  <asp:HyperLink ID="HyperLink4" runat="server" />
</form></body></html>

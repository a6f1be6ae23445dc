<%@ Page Language="C#" Inherits="ViewTicket" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit.HTMLEditor" TagPrefix="cc2" %>
<html><body><form id="form1" runat="server">
<asp:Label ID="lblProcessId" runat="server" /><asp:Label ID="Ticket_Id" runat="server" /><asp:Label ID="Reply_To" runat="server" />
<asp:DropDownList ID="Agent_Name" runat="server" /><asp:Label ID="OldAgent_Name" runat="server" />
<asp:DropDownList ID="Ticket_Status" runat="server" /><asp:Label ID="OldTicket_Status" runat="server" />
<asp:Label ID="Start_Date" runat="server" /><asp:Label ID="Last_Updated_On" runat="server" />
<asp:Label ID="Subject" runat="server" /><asp:Label ID="Message" runat="server" />
<asp:GridView ID="Ticket_Attachements" runat="server" /><asp:GridView ID="TicketDetails" runat="server" />
<cc2:Editor ID="Reply_Message" runat="server" />
<asp:Label ID="lblMessage" runat="server" />
<asp:Button ID="btnUpdate" runat="server" Text="Update" OnClick="btnUpdate_Click" />
<asp:Button ID="btnReply" runat="server" Text="Reply" OnClick="btnReply_Click" />
<asp:Button ID="btnClose" runat="server" Text="Close" OnClick="btnClose_Click" Enabled="false" />
</form></body></html>

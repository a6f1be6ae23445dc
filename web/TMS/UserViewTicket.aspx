<%@ Page Language="C#" Inherits="TMS_UserViewTicket" %>
<html><head runat="server"><title></title></head><body><form id="form1" runat="server">
  <asp:ScriptManager ID="ScriptManager1" runat="server" />
  <asp:Image ID="Company_Logo" runat="server" /><asp:LoginName ID="LoginName1" runat="server" /><asp:Label ID="lblSoftwareVersion" runat="server" />
  <asp:HyperLink ID="HyperLink1" runat="server" /><asp:HyperLink ID="HyperLink2" runat="server" /><asp:LoginStatus ID="LoginStatus2" runat="server" /><asp:LinkButton ID="LinkButton1" runat="server" />
  <asp:UpdatePanel ID="UpdatePanel2" runat="server"><ContentTemplate>
    <asp:MultiView ID="MultiView1" runat="server"><asp:View ID="View1" runat="server"><asp:Panel ID="Panel2" runat="server">
      <asp:DataList ID="TicketDetails" runat="server" OnItemDataBound="TicketDetails_ItemDataBound" OnItemCreated="TicketDetails_ItemCreated">
        <ItemTemplate>
          <asp:Label ID="Conversation_Id" runat="server" Text='<%# Eval("Conversation_Id") %>' />
          <asp:Label ID="SubjectLabel" runat="server" Text='<%# Eval("Subject") %>' />
          <asp:Label ID="ConversationLabel" runat="server" Text='<%# Eval("Conversation") %>' />
          <asp:GridView ID="gvAttachement" runat="server" />
        </ItemTemplate>
      </asp:DataList>
    </asp:Panel></asp:View></asp:MultiView>
  </ContentTemplate></asp:UpdatePanel>
</form></body></html>

<%@ Page Language="C#" Inherits="Chat_Default" %>
<html><body><form id="form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
<asp:TextBox ID="Request_Name" runat="server" /><asp:TextBox ID="Request_Email_Id" runat="server" /><asp:TextBox ID="Request_Message" runat="server" TextMode="MultiLine" />
<asp:Label ID="lblMessage" runat="server" /><asp:Button ID="btnSend" runat="server" Text="Send" OnClick="btnSend_Click" />
</ContentTemplate></asp:UpdatePanel>
<asp:UpdateProgress ID="UpdateProgress1" runat="server" AssociatedUpdatePanelID="UpdatePanel1"><ProgressTemplate>...</ProgressTemplate></asp:UpdateProgress>
</form></body></html>

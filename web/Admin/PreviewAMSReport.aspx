<%@ Page Language="C#" Inherits="Admin_PreviewAMSReport" %>
<html><body><form id="form1" runat="server">
  <asp:ScriptManager ID="ScriptManager1" runat="server" />
  <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
    <asp:Label ID="lblMessage" runat="server" />
    <asp:DataGrid ID="gvAMSLogTable" runat="server" OnPageIndexChanged="gvAMSLogTable_PageIndexChanged" OnItemDataBound="gvAMSLogTable_ItemDataBound" />
  </ContentTemplate></asp:UpdatePanel>
  <asp:UpdateProgress ID="UpdateProgress1" runat="server" AssociatedUpdatePanelID="UpdatePanel1"><ProgressTemplate>...</ProgressTemplate></asp:UpdateProgress>
</form></body></html>

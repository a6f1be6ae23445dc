<%@ Page Language="C#" Inherits="FollowUp_EscortLog" %>
<html><body><form id="form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
<asp:Label ID="lblMsg" runat="server" />
<asp:GridView ID="gvFollowupDetails" runat="server" OnRowDataBound="gvFollowupDetails_RowDataBound">
  <Columns>
    <asp:TemplateField HeaderText="Phone No"><ItemTemplate><asp:Label ID="Phone_No" runat="server" Text='<%# Eval("Phone_No") %>' /></ItemTemplate></asp:TemplateField>
    <asp:TemplateField HeaderText="Disposition"><ItemTemplate><asp:DropDownList ID="Disposition" runat="server" /></ItemTemplate></asp:TemplateField>
    <asp:TemplateField HeaderText="Remarks"><ItemTemplate><asp:TextBox ID="Remarks" runat="server" /></ItemTemplate></asp:TemplateField>
    <asp:TemplateField><ItemTemplate><asp:Button ID="btnUpdate" runat="server" Text="Update" OnClick="btnUpdate_Click" CommandArgument='<%# Container.DataItemIndex %>' ToolTip='<%# Eval("Master_Id") %>' /></ItemTemplate></asp:TemplateField>
  </Columns>
</asp:GridView>
</ContentTemplate></asp:UpdatePanel>
</form></body></html>

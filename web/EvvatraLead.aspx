<%@ Page Language="C#" Inherits="EvvatraLead" %>
<html><body><form id="form1" runat="server">
<asp:ScriptManager runat="server" EnablePageMethods="true" />
<asp:Repeater ID="rowRepeater" runat="server" OnItemDataBound="rowRepeater_ItemDataBound">
<HeaderTemplate><asp:Repeater ID="headerRepeater" runat="server"><ItemTemplate><%# Eval("ColName") %></ItemTemplate></asp:Repeater></HeaderTemplate>
<ItemTemplate><asp:Repeater ID="columnRepeater" runat="server"><ItemTemplate><asp:LinkButton ID="txtLocation" runat="server" CommandArgument='<%# Eval("ColName") %>' Text='<%# Eval("ColVal") %>' OnClick="txtLocation_Click" /></ItemTemplate></asp:Repeater></ItemTemplate>
</asp:Repeater>
<asp:GridView ID="gvData" runat="server" />
</form></body></html>

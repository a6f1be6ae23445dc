<%@ Page Language="C#" Inherits="CallBackManagement" %>
<html><head id="Head" runat="server"><title>Callbacks</title></head><body>
<form id="form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<table id="SoftwareBackColor" runat="server"><tr><td>
  <asp:Image ID="Company_Logo" runat="server" /><asp:Label ID="lblSoftwareVersion" runat="server" />
  <asp:LoginName ID="LoginName1" runat="server" /><asp:LoginStatus ID="LoginStatus2" runat="server" />
  <asp:HyperLink ID="HyperLink2" runat="server" /><asp:HyperLink ID="Report" runat="server" /><asp:LinkButton ID="LinkButton1" runat="server" />
</td></tr></table>
<asp:CheckBox ID="Hide_Phone_No" runat="server" Visible="false" />
<asp:UpdatePanel ID="UpdatePanel2" runat="server"><ContentTemplate>
  <asp:Timer ID="Timer1" runat="server" Interval="60000" />
  <asp:Label ID="lblmsg" runat="server" />
  <asp:GridView ID="gvCallBack" runat="server" OnRowDeleting="gvCallBack_RowDeleting" OnRowDataBound="gvCallBack_RowDataBound">
    <Columns><asp:TemplateField><ItemTemplate><asp:Button ID="DialPhone_No" runat="server" Text="Dial" CommandName='<%# Eval("PhoneNo") %>' CommandArgument='<%# Eval("SrNo1") %>' OnClick="DialPhone_No_Click" /></ItemTemplate></asp:TemplateField>
    <asp:TemplateField><ItemTemplate><asp:LinkButton ID="lnkPhoneNo" runat="server" Text='<%# Eval("PhoneNo") %>' CommandArgument='<%# Eval("PhoneNo") %>' OnClick="lnkPhoneNo_Click" /></ItemTemplate></asp:TemplateField></Columns>
  </asp:GridView>
  <asp:GridView ID="GridView1" runat="server" />
</ContentTemplate></asp:UpdatePanel>
</form></body></html>

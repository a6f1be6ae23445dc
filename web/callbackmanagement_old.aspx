<%@ Page Language="C#" Inherits="callbackmanagement_old" %>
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
  <asp:Label ID="HeadMsg" runat="server" /><asp:Label ID="lblMsg" runat="server" />
  <asp:RadioButtonList ID="CallBackType" runat="server" AutoPostBack="true">
    <asp:ListItem Selected="True">Due</asp:ListItem><asp:ListItem>Future</asp:ListItem><asp:ListItem>Past</asp:ListItem>
  </asp:RadioButtonList>
  <asp:GridView ID="gvCallBack" runat="server" OnRowDeleting="gvCallBack_RowDeleting">
    <Columns>
      <asp:TemplateField><ItemTemplate><asp:Button ID="DialPhone_No" runat="server" Text="Dial" ToolTip='<%# Eval("CallBackPhoneNo") %>' CommandArgument='<%# Eval("SrNo1") %>' OnClick="DialPhone_No_Click" /></ItemTemplate></asp:TemplateField>
      <asp:TemplateField><ItemTemplate><asp:LinkButton ID="lnkPhoneNo" runat="server" Text='<%# Eval("PhoneNo") %>' OnClick="lnkPhoneNo_Click" /></ItemTemplate></asp:TemplateField>
    </Columns>
  </asp:GridView>
</ContentTemplate></asp:UpdatePanel>
<asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
  <asp:GridView ID="GridView1" runat="server" />
</ContentTemplate></asp:UpdatePanel>
</form></body></html>

<%@ Page Language="C#" Inherits="QA_Agent" %>
<html>
<body>
<form id="form1" runat="server">
  <asp:ScriptManager ID="ScriptManager1" runat="server" />
  <div id="ShowError" runat="server" visible="false"><asp:Label ID="ErrorMessage" runat="server" /></div>
  <div id="ShowMessage" runat="server" visible="false"><asp:Label ID="lblMessage" runat="server" /></div>
  <asp:DropDownList ID="ddlprocess" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlprocess_SelectedIndexChanged" />
  <asp:DropDownList ID="ddlDisposition" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlDisposition_SelectedIndexChanged" />
  <asp:DropDownList ID="ddlSubDisposition" runat="server" />
  <asp:TextBox ID="txtfromdate" runat="server" />
  <asp:TextBox ID="txtTodate" runat="server" />
  <asp:Button ID="btnsearchrecord" runat="server" Text="Search" OnClick="btnsearchrecord_Click" />
  <asp:HiddenField ID="RType" runat="server" />
  <ul>
    <li><asp:LinkButton ID="total" runat="server" OnClick="total_Click" /></li>
    <li><asp:LinkButton ID="notasign" runat="server" OnClick="notasign_Click" /></li>
    <li><asp:LinkButton ID="QualityApprove" runat="server" OnClick="QualityApprove_Click" /></li>
    <li><asp:LinkButton ID="QualityRework" runat="server" OnClick="QualityRework_Click" /></li>
    <li><asp:LinkButton ID="QualityHold" runat="server" OnClick="QualityHold_Click" /></li>
    <li><asp:LinkButton ID="reject" runat="server" OnClick="reject_Click" /></li>
    <li id="liTLApprove" runat="server"><asp:LinkButton ID="TLApprove" runat="server" OnClick="TLApprove_Click" /></li>
    <li id="liTLHold" runat="server"><asp:LinkButton ID="TLHold" runat="server" OnClick="TLHold_Click" /></li>
    <li id="liTLCall" runat="server"><asp:LinkButton ID="TLCall" runat="server" OnClick="TLCall_Click" /></li>
    <li><asp:LinkButton ID="ReworkDone" runat="server" OnClick="ReworkDone_Click" /></li>
    <li id="liTLReject" runat="server"><asp:LinkButton ID="TLReject" runat="server" OnClick="TLReject_Click" /></li>
  </ul>
  <asp:GridView ID="grdFarmDetails" runat="server" />
  <asp:Label ID="lbl1" runat="server" /> <asp:Label ID="lbl3" runat="server" /> <asp:Label ID="lbl4" runat="server" />
  <asp:DropDownList ID="ddlpaging" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlpaging_SelectedIndexChanged">
    <asp:ListItem>25</asp:ListItem><asp:ListItem>50</asp:ListItem><asp:ListItem>100</asp:ListItem>
  </asp:DropDownList>
  <asp:Repeater ID="rptPager" runat="server">
    <ItemTemplate><asp:LinkButton ID="lnkPage" runat="server" Text='<%#Eval("Text") %>' CommandArgument='<%# Eval("Value") %>' Enabled='<%# Eval("Enabled") %>' OnClick="Page_Changed" /></ItemTemplate>
  </asp:Repeater>
</form>
</body>
</html>

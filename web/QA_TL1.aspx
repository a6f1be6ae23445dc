<%@ Page Language="C#" Inherits="QA_TL1" %>
<html>
<body>
<form id="form1" runat="server">
  <asp:ScriptManager ID="ScriptManager1" runat="server" />
  <div id="ShowError" runat="server" visible="false"><asp:Label ID="ErrorMessage" runat="server" /></div>
  <div id="ShowMessage" runat="server" visible="false"><asp:Label ID="lblMessage" runat="server" /></div>
  <asp:DropDownList ID="ddlprocess" runat="server" />
  <asp:DropDownList ID="ddlqaagent" runat="server" />
  <asp:TextBox ID="txtfromdate" runat="server" />
  <asp:TextBox ID="txtTodate" runat="server" />
  <asp:Label ID="lblTimePeriod" runat="server" />
  <asp:Button ID="btnsearchrecord" runat="server" Text="Search" OnClick="btnsearchrecord_Click" />
  <asp:GridView ID="grdLogDetails" runat="server" OnRowCommand="grdLogDetails_RowCommand">
    <Columns>
      <asp:TemplateField><ItemTemplate><asp:LinkButton ID="lnkViewLogs" runat="server" CommandName="ViewLogs" CommandArgument='<%# Eval("Q_id") %>' Text="Logs" /></ItemTemplate></asp:TemplateField>
      <asp:TemplateField><ItemTemplate><asp:LinkButton ID="lnkRecording" runat="server" CommandName="Recording" CommandArgument='<%# Eval("RecordingUrl") %>' Text="Recording" /></ItemTemplate></asp:TemplateField>
    </Columns>
  </asp:GridView>
  <asp:DropDownList ID="ddlpaging" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlpaging_SelectedIndexChanged">
    <asp:ListItem>25</asp:ListItem><asp:ListItem>50</asp:ListItem><asp:ListItem>100</asp:ListItem>
  </asp:DropDownList>
  <asp:Repeater ID="rptPager" runat="server">
    <ItemTemplate><asp:LinkButton ID="lnkPage" runat="server" Text='<%#Eval("Text") %>' CommandArgument='<%# Eval("Value") %>' Enabled='<%# Eval("Enabled") %>' OnClick="Page_Changed" /></ItemTemplate>
  </asp:Repeater>
  <asp:GridView ID="grdLogDetailsData" runat="server" />
  <asp:GridView ID="grdLogDetailsData2" runat="server" />
  <asp:GridView ID="grdLogDetailsData3" runat="server" />
  <asp:GridView ID="grdLogDetailsData4" runat="server" />
  <asp:GridView ID="grdTLViwsDetails" runat="server" />
</form>
</body>
</html>

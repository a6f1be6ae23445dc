<%@ Page Language="C#" Inherits="Dashboard" %>
<html>
<head runat="server"><title>Dashboard</title></head>
<body>
<form id="form1" runat="server">
  <asp:ScriptManager ID="ScriptManager1" runat="server" />
  <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
    <asp:Button ID="btnRefresh" runat="server" Text="Refresh" OnClick="btnRefresh_Click" />
    <asp:GridView ID="gvAgentDial" runat="server">
      <Columns><asp:TemplateField><ItemTemplate>
        <asp:Button ID="lnkAudio" runat="server" Text="Play" OnClick="lnkAudio_Click" ToolTip='<%# Eval("Phone_No") %>' CommandArgument='<%# Eval("SrNo") %>' />
      </ItemTemplate></asp:TemplateField></Columns>
    </asp:GridView>
    <asp:GridView ID="grdDashboard" runat="server" OnRowCommand="grdDashboard_RowCommand" OnRowDataBound="grdDashboard_RowDataBound">
      <Columns><asp:TemplateField><ItemTemplate>
        <asp:Label ID="lblQ_id" runat="server" Text='<%# Eval("Q_id") %>' />
        <asp:DropDownList ID="ddSearch" runat="server" SelectedValue='<%# Eval("FeedbackDone") %>'>
          <asp:ListItem Value="0">Select</asp:ListItem><asp:ListItem Value="1">Accepted</asp:ListItem><asp:ListItem Value="2">Not Accepted</asp:ListItem>
        </asp:DropDownList>
        <asp:Button ID="btnViewLogs" runat="server" Text="Logs" CommandName="ViewLogs" CommandArgument='<%# Eval("Q_id") %>' />
      </ItemTemplate></asp:TemplateField></Columns>
    </asp:GridView>
    <asp:Button ID="btnSave" runat="server" Text="Save" OnClick="btnSave_Click" />
    <asp:GridView ID="grdDashboard1" runat="server" />
    <asp:GridView ID="grdDashboard2" runat="server" />
    <asp:GridView ID="grdLogDetailsData" runat="server" />
    <asp:GridView ID="grdLogDetailsData2" runat="server" />
    <asp:GridView ID="grdLogDetailsData3" runat="server" />
    <asp:GridView ID="grdLogDetailsData4" runat="server" />
    <asp:GridView ID="grdTLViwsDetails" runat="server" />
  </ContentTemplate></asp:UpdatePanel>
</form>
</body>
</html>

<%@ Page Language="C#" Inherits="AgentDashBoardPreview" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<html>
<head runat="server"><title></title></head>
<body>
<form id="form1" runat="server">
  <asp:ScriptManager ID="ScriptManager1" runat="server" />
  <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
    <asp:Timer ID="Timer1" runat="server" Enabled="false" OnTick="Timer1_Tick" />
    <asp:DropDownList ID="DashBoardList" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DashBoardList_SelectedIndexChanged" />
    <asp:CheckBox ID="IsEditable" runat="server" Visible="false" />
    <asp:CheckBox ID="Only_Last_Call_Log" runat="server" Visible="false" />
    <asp:CheckBox ID="Show_In_New_Window" runat="server" Visible="false" />
    <asp:Label ID="Process_Id" runat="server" Visible="false" />
    <asp:Label ID="Input_Id" runat="server" Visible="false" />
    <asp:Label ID="lblpid" runat="server" Visible="false" />
    <asp:PlaceHolder ID="PlaceHolder_DashBoard" runat="server" />
    <asp:Button ID="btnFilter" runat="server" Text="Filter" OnClick="btnFilter_Click" />
    <asp:ImageButton ID="refreshButton" runat="server" Visible="false" CausesValidation="false" OnClick="refreshButton_Click" />
    <asp:ImageButton ID="pauseButton" runat="server" Visible="false" CausesValidation="false" OnClick="pauseButton_Click" />
    <asp:ImageButton ID="printExcel" runat="server" CausesValidation="false" OnClick="printExcel_Click" />
    <asp:Label ID="lblDashboardHeading" runat="server" />
    <asp:Label ID="lblQueryTxt" runat="server" Visible="false" />
    <asp:Label ID="Label1" runat="server" Visible="false" />
    <asp:DataGrid ID="dgvDashboard" runat="server" AllowPaging="true" OnEditCommand="dgvDashboard_EditCommand" OnItemCommand="dgvDashboard_ItemCommand" OnPageIndexChanged="dgvDashboard_PageIndexChanged">
      <Columns><asp:EditCommandColumn EditText="Edit" /><asp:ButtonColumn CommandName="Call" Text="Call" /></Columns>
    </asp:DataGrid>
  </ContentTemplate></asp:UpdatePanel>
</form>
</body>
</html>

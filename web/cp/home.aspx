<%@ Page Language="C#" MasterPageFile="~/ReportMasterPage.master" Inherits="cp_home" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
  <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
    <asp:DropDownList ID="DashBoardList" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DashBoardList_SelectedIndexChanged" />
    <asp:Label ID="lblpid" runat="server" Visible="false" />
    <asp:Label ID="Process_Id" runat="server" Visible="false" />
    <asp:Label ID="Input_Id" runat="server" Visible="false" />
    <asp:CheckBox ID="IsEditable" runat="server" Visible="false" />
    <asp:CheckBox ID="Only_Last_Call_Log" runat="server" Visible="false" />
    <asp:CheckBox ID="Show_In_New_Window" runat="server" Visible="false" />
    <asp:Image ID="Home_Page_Logo" runat="server" />
    <asp:PlaceHolder ID="PlaceHolder_DashBoard" runat="server" />
    <asp:Button ID="btnFilter" runat="server" Text="Filter" ValidationGroup="s" OnClick="btnFilter_Click" />
    <asp:Timer ID="Timer1" runat="server" Enabled="false" OnTick="Timer1_Tick" />
    <asp:ImageButton ID="pauseButton" runat="server" Visible="false" OnClick="pauseButton_Click" />
    <asp:ImageButton ID="refreshButton" runat="server" Visible="false" OnClick="refreshButton_Click" />
    <asp:ImageButton ID="printExcel" runat="server" OnClick="printExcel_Click" />
    <asp:Label ID="lblDashboardHeading" runat="server" />
    <asp:Label ID="lblQueryTxt" runat="server" Visible="false" />
    <asp:Label ID="Label1" runat="server" />
    <asp:DataGrid ID="dgvDashboard" runat="server" OnEditCommand="dgvDashboard_EditCommand" OnItemCommand="dgvDashboard_ItemCommand">
      <Columns><asp:EditCommandColumn EditText="Edit" /></Columns>
    </asp:DataGrid>
  </ContentTemplate></asp:UpdatePanel>
</asp:Content>

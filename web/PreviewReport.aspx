<%@ Page Language="C#" Inherits="PreviewReport" EnableEventValidation="false" %>
<html>
<body>
<form id="form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<asp:Timer ID="Timer1" runat="server" OnTick="Timer1_Tick" />
<asp:Button ID="Button1" runat="server" Text="Export" OnClick="Button1_Click" />
<asp:Label ID="lblMessage" runat="server" />
<asp:Label ID="lblSQLQuery" runat="server" Visible="false" />
<asp:Label ID="lblRecordPerPage" runat="server" Visible="false" />
<asp:GridView ID="gvLogTable" runat="server" OnPageIndexChanging="gvLogTable_PageIndexChanging" OnRowEditing="gvLogTable_RowEditing" OnRowDeleting="gvLogTable_RowDeleting" OnRowDataBound="gvLogTable_RowDataBound">
  <Columns><asp:CommandField ShowEditButton="true" ShowDeleteButton="true" EditText="Edit" DeleteText="Call" /></Columns>
</asp:GridView>
</form>
</body>
</html>

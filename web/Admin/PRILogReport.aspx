<%@ Page Language="C#" Inherits="Admin_PRILogReport" EnableEventValidation="false" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<html>
<body>
<form id="form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<asp:TextBox ID="Date_from" runat="server" />
<cc1:CalendarExtender ID="CalendarExtender1" runat="server" TargetControlID="Date_from" Format="dd/MM/yyyy" />
<asp:TextBox ID="Date_To" runat="server" />
<cc1:CalendarExtender ID="CalendarExtender2" runat="server" TargetControlID="Date_To" Format="dd/MM/yyyy" />
<asp:TextBox ID="PRI_No_From" runat="server" />
<asp:TextBox ID="PRI_No_To" runat="server" />
<asp:DropDownList ID="PRI_Status" runat="server" />
<asp:ImageButton ID="btnSearch" runat="server" OnClick="btnSearch_Click" />
<asp:ImageButton ID="printExcel" runat="server" Visible="false" OnClick="printExcel_Click" />
<asp:ImageButton ID="printWord" runat="server" Visible="false" OnClick="printWord_Click" />
<asp:Label ID="lblMsg" runat="server" />
<table id="printReady" runat="server" visible="false"><tr><td><asp:GridView ID="GridView1" runat="server" /></td></tr></table>
</form>
</body>
</html>

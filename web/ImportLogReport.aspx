<%@ Page Language="C#" Inherits="ImportLogReport" %>
<html>
<head runat="server"><title></title></head>
<body>
<form id="form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<asp:Label ID="lblAddRight" runat="server" Visible="false" /><asp:Label ID="lblEditRight" runat="server" Visible="false" /><asp:Label ID="lblDelRight" runat="server" Visible="false" />
<asp:DropDownList ID="Process_Name" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlProcessName_SelectedIndexChanged" />
<asp:DropDownList ID="Campaign_Name" runat="server" AutoPostBack="true" OnSelectedIndexChanged="Campaign_Name_SelectedIndexChanged" />
<asp:TextBox ID="FromDate" runat="server" /><asp:DropDownList ID="Fromhh" runat="server"><asp:ListItem>00</asp:ListItem><asp:ListItem>23</asp:ListItem><asp:ListItem>59</asp:ListItem></asp:DropDownList><asp:DropDownList ID="Frommm" runat="server"><asp:ListItem>00</asp:ListItem><asp:ListItem>23</asp:ListItem><asp:ListItem>59</asp:ListItem></asp:DropDownList>
<asp:TextBox ID="ToDate" runat="server" /><asp:DropDownList ID="Tohh" runat="server"><asp:ListItem>00</asp:ListItem><asp:ListItem>23</asp:ListItem><asp:ListItem>59</asp:ListItem></asp:DropDownList><asp:DropDownList ID="Tomm" runat="server"><asp:ListItem>00</asp:ListItem><asp:ListItem>23</asp:ListItem><asp:ListItem>59</asp:ListItem></asp:DropDownList>
<asp:DropDownList ID="User_Name" runat="server" />
<asp:DropDownList ID="Branch_Name" runat="server" />
<asp:DropDownList ID="File_Name" runat="server" />
<asp:Button ID="btnSubmit" runat="server" Text="Submit" OnClick="btnSubmit_Click" /><asp:Button ID="btnReset" runat="server" Text="Reset" OnClick="btnReset_Click" />
<asp:Label ID="lblMessage" runat="server" />
</form>
</body>
</html>

<%@ Page Language="C#" Inherits="LogDetails" %>
<html>
<head runat="server"><title></title></head>
<body>
<form id="form1" runat="server">
<asp:Label ID="lblRowNo" runat="server" Text="1" />
<asp:Label ID="lblMasterId" runat="server" Visible="false" />
<asp:Label ID="lblMaxLog" runat="server" />
<asp:Button ID="btnFirst" runat="server" Text="First" OnClick="btnFirst_Click" />
<asp:Button ID="btnPrevious" runat="server" Text="Previous" OnClick="btnPrevious_Click" />
<asp:Button ID="btnNext" runat="server" Text="Next" OnClick="btnNext_Click" />
<asp:Button ID="btnLast" runat="server" Text="Last" OnClick="btnLast_Click" />
<asp:PlaceHolder ID="PlaceHolder_Log" runat="server" />
<asp:GridView ID="gvRecordings" runat="server" />
</form>
</body>
</html>

<%@ Page Language="C#" Inherits="Radiate_RadiateLiveReport" %>

<!DOCTYPE html>
<html xmlns="http://www.w3.org/1999/xhtml">
<head runat="server">
    <title>Live Report</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server">
        </asp:ScriptManager>
        <asp:UpdatePanel ID="UpdatePanel1" runat="server">
            <ContentTemplate>
                <asp:Timer ID="Timer1" runat="server" OnTick="Timer1_Tick1">
                </asp:Timer>
                <asp:GridView ID="gvReport" runat="server">
                </asp:GridView>
                <asp:GridView ID="GridView1" runat="server">
                </asp:GridView>
                <asp:GridView ID="GridView2" runat="server">
                </asp:GridView>
            </ContentTemplate>
        </asp:UpdatePanel>
    </form>
</body>
</html>

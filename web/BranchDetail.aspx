<%@ Page Language="C#" Inherits="BranchDetail" %>
<html>
<body>
    <form id="form1" runat="server">
        <asp:DataList ID="DLCenterDetails" runat="server">
            <ItemTemplate>
                <%# Eval("Branch_Name") %> <%# Eval("Contact_Person") %> <%# Eval("Branch_Address") %> <%# Eval("Branch_PhoneNo") %> <%# Eval("Branch_EmailId") %>
            </ItemTemplate>
        </asp:DataList>
    </form>
</body>
</html>

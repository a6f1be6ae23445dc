<%@ Page Language="C#" Inherits="CallerForm" %>
<html>
<body>
    <form id="form1" runat="server">
        <asp:DropDownList ID="caller" runat="server" AutoPostBack="true" OnSelectedIndexChanged="caller_SelectedIndexChanged">
            <asp:ListItem>Select Customer</asp:ListItem><asp:ListItem>Customer</asp:ListItem><asp:ListItem>Influencer</asp:ListItem><asp:ListItem>DSE</asp:ListItem>
        </asp:DropDownList>
        <asp:Label ID="lbl2" runat="server" Visible="false" />
        <div id="divcomplaint_feedback" runat="server" visible="false">
            <asp:DropDownList ID="ddlcallingtype" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlcallingtype_SelectedIndexChanged">
                <asp:ListItem>--Select--</asp:ListItem><asp:ListItem>Complaint</asp:ListItem><asp:ListItem>Feedback</asp:ListItem>
            </asp:DropDownList>
        </div>
        <div id="div_Details" runat="server" visible="false">
            <div id="main" runat="server">
                <asp:TextBox ID="CMobileTB" runat="server" />
                <div id="CState" runat="server"><asp:DropDownList ID="CStateDD" runat="server" AutoPostBack="true" OnSelectedIndexChanged="CStateDD_SelectedIndexChanged" /></div>
                <div id="CDistrict" runat="server"><asp:DropDownList ID="CDistrictDD" runat="server" AutoPostBack="true" OnSelectedIndexChanged="CDistrictDD_SelectedIndexChanged" /></div>
                <div id="CTehsil" runat="server"><asp:DropDownList ID="CTehsilDD" runat="server" AutoPostBack="true" OnSelectedIndexChanged="CTehsilDD_SelectedIndexChanged" /></div>
                <div id="CVillage" runat="server"><asp:DropDownList ID="CVillageDD" runat="server" /></div>
                <div id="CName" runat="server"><asp:TextBox ID="CNameTB" runat="server" /></div>
            </div>
            <asp:DropDownList ID="DStateDD" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DStateLBL_SelectedIndexChanged" />
            <asp:DropDownList ID="DDistrictDD" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DDistrictDD_SelectedIndexChanged" />
            <asp:DropDownList ID="DDealerNameDD" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DDealerNameDD_SelectedIndexChanged" />
            <asp:TextBox ID="DCodeTB" runat="server" />
            <div id="DSEName" runat="server"><asp:DropDownList ID="DDSENameTB" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DDSENameTB_SelectedIndexChanged" /></div>
            <div id="DSEid" runat="server"><asp:TextBox ID="DSEidTB" runat="server" /></div>
            <div id="IC_Type" runat="server"><asp:DropDownList ID="DDI_C_Category" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DDI_C_Category_SelectedIndexChanged" /></div>
            <div id="IName" runat="server"><asp:DropDownList ID="INameTB" runat="server" AutoPostBack="true" OnSelectedIndexChanged="INameTB_SelectedIndexChanged" /></div>
            <div id="IID" runat="server"><asp:TextBox ID="IidTB" runat="server" /></div>
            <asp:DropDownList ID="CCategoryDD" runat="server" AutoPostBack="true" OnSelectedIndexChanged="CCategoryDD_SelectedIndexChanged" />
            <asp:DropDownList ID="CSCategoryDD" runat="server" />
            <asp:TextBox ID="RemarksTB" runat="server" TextMode="MultiLine" />
        </div>
        <asp:Button ID="Submit" runat="server" Text="Submit" OnClick="Submit_Click" />
        <div id="DivError" runat="server"><asp:Label ID="lblError" runat="server" /></div>
        <asp:Label ID="lblsuccess" runat="server" />
    </form>
</body>
</html>

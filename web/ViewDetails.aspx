<%@ Page Language="C#" Inherits="ViewDetails" %>
<html>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:UpdatePanel ID="UpdatePanel1" runat="server">
            <ContentTemplate>
                <asp:CheckBox ID="Sub_Disposition_Required" runat="server" Visible="false" />
                <asp:CheckBox ID="Hide_Phone_No" runat="server" Visible="false" />
                <asp:CheckBox ID="Allow_Edit_Once_Only" runat="server" Visible="false" />
                <asp:CheckBox ID="Mask_Email_Id" runat="server" Visible="false" />
                <asp:Label ID="lblprocessid" runat="server" Visible="false" />
                <asp:Label ID="lblCampaignId" runat="server" Visible="false" />
                <asp:Label ID="txtExtensionNo" runat="server" Visible="false" />
                <asp:Label ID="lblagentName" runat="server" Visible="false" />
                <asp:Label ID="lblCRM_Unique_ID" runat="server" Visible="false" />
                <asp:Label ID="lblCallBack" runat="server" Visible="false" />
                <asp:Label ID="lblstartTime" runat="server" Visible="false" />
                <asp:Label ID="lblSrNo" runat="server" Visible="false" />
                <asp:Label ID="lblLogId" runat="server" Visible="false" />
                <asp:Label ID="Master_Id" runat="server" />
                <asp:Label ID="lblRecordingFileName" runat="server" Visible="false" />
                <asp:Label ID="Phone_No" runat="server" />
                <asp:Label ID="lblPhoneNoHide" runat="server" Visible="false" />
                <div id="SoftwareBackColor2" runat="server">
                    <asp:PlaceHolder ID="PlaceHolder_Master" runat="server" />
                </div>
                <div id="SoftwareBackColor4" runat="server">
                    <asp:Panel ID="pnlLog" runat="server">
                        <asp:GridView ID="gvLogTable" runat="server" OnRowCreated="gvLogTable_RowCreated" />
                    </asp:Panel>
                </div>
                <asp:ImageButton ID="imgBtnSave" runat="server" OnClick="imgBtnSave_Click" />
                <div id="ShowError" runat="server"><asp:Label ID="ErrorMessage" runat="server" /></div>
                <div id="ShowSuccess" runat="server"><asp:Label ID="SuccessMessage" runat="server" /></div>
                <div id="tdSAN" runat="server"></div>
            </ContentTemplate>
        </asp:UpdatePanel>
        <asp:UpdateProgress ID="UpdateProgress1" runat="server" AssociatedUpdatePanelID="UpdatePanel1"><ProgressTemplate>Please wait...</ProgressTemplate></asp:UpdateProgress>
    </form>
</body>
</html>

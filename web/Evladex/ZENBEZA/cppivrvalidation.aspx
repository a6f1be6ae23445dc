<%@ Page Language="C#" Inherits="Evladex_ZENBEZA_cppivrvalidation" %>
<html>
<head runat="server"><title></title></head>
<body>
<form id="form1" runat="server">
  <asp:ScriptManager ID="ScriptManager1" runat="server" />
  <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
    <asp:Label ID="lblagentName" runat="server" /> <asp:Label ID="lblCRM_Unique_ID" runat="server" /> <asp:Label ID="Phone_No" runat="server" />
    <asp:Label ID="lblprocessid" runat="server" /> <asp:Label ID="lblCampaignId" runat="server" />
    <asp:TextBox ID="txtExtensionNo" runat="server" />
    <asp:DropDownList ID="IVRLanguage" runat="server" /> <asp:DropDownList ID="PACCHOLD" runat="server" />
    <asp:TextBox ID="Plan_Value" runat="server" />
    <asp:DropDownList ID="EMI_OFFERED" runat="server" /> <asp:DropDownList ID="EMI_Tenure" runat="server" /> <asp:DropDownList ID="ProductName" runat="server" />
    <asp:TextBox ID="CARD_TYPE" runat="server" /> <asp:TextBox ID="PremiumAmount" runat="server" />
    <asp:Button ID="btnSendOtp" runat="server" Text="Send OTP" OnClick="btnSendOtp_Click" />
    <asp:Button ID="btncallARIAPi" runat="server" Text="IVR Transfer" OnClick="btncallARIAPi_Click" />
    <asp:Button ID="btncallARIAPi1" runat="server" Text="IVR Playback" OnClick="btncallARIAPi1_Click" />
  </ContentTemplate></asp:UpdatePanel>
</form>
</body>
</html>

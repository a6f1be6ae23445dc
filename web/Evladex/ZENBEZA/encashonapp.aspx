<%@ Page Language="C#" Inherits="Evladex_ZENBEZA_encashonapp" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<html>
<body>
<form id="form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
<asp:TextBox ID="Customer_Date_Of_Year" runat="server" />
<asp:TextBox ID="Customer_Address_PinCode" runat="server" />
<asp:TextBox ID="Principle_Amount_Booked1" runat="server" />
<asp:DropDownList ID="Tenure1" runat="server" />
<asp:TextBox ID="Booking_Date1" runat="server" />
<cc1:CalendarExtender ID="Booking_Date1Cal" runat="server" TargetControlID="Booking_Date1" />
<asp:TextBox ID="IFSC_Code" runat="server" />
<asp:TextBox ID="account_No_Count" runat="server" />
<asp:TextBox ID="PressDigit" runat="server" />
<asp:DropDownList ID="Bank_Name" runat="server" />
<asp:DropDownList ID="state1" runat="server" />
<asp:DropDownList ID="city1" runat="server" />
<asp:HiddenField ID="SelectedCity" runat="server" />
<asp:TextBox ID="Location" runat="server" />
<asp:DropDownList ID="Branch1" runat="server" />
<asp:HiddenField ID="SelectedBranch" runat="server" />
<asp:TextBox ID="address1" runat="server" />
<asp:TextBox ID="address2" runat="server" />
<asp:TextBox ID="pin1" runat="server" />
<asp:TextBox ID="Beneficiary_Name" runat="server" />
<asp:DropDownList ID="Call_Transfer" runat="server" />
<asp:Button ID="ImgBtnCallTransferConfirm" runat="server" OnClick="ImgBtnCallTransferConfirm_Click" />
<asp:Button ID="btnFENSANORFlexi" runat="server" OnClick="btnFENSANORFlexi_Click" />
<asp:TextBox ID="txtExtensionNo" runat="server" />
<asp:Label ID="lblagentName" runat="server" />
<asp:Label ID="Master_Id" runat="server" />
<asp:Label ID="lblCRM_Unique_ID" runat="server" />
<asp:Label ID="Phone_No" runat="server" />
<asp:Label ID="lblprocessid" runat="server" />
<asp:Label ID="lblCampaignId" runat="server" />
<asp:HiddenField ID="Auto_id" runat="server" />
</ContentTemplate></asp:UpdatePanel>
</form>
</body>
</html>

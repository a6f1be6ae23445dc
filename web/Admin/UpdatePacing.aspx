<%@ Page Language="C#" MasterPageFile="~/Administrator/MasterPage.master" Inherits="Admin_UpdatePacing" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<asp:Label ID="lblCurrentPosition" runat="server" Visible="false" />
<asp:Label ID="lblRowId" runat="server" Visible="false" />
<asp:Label ID="lblMode" runat="server" Visible="false" />
<asp:Label ID="lblAddRight" runat="server" Visible="false" />
<asp:Label ID="lblEditRight" runat="server" Visible="false" />
<asp:Label ID="lblDelRight" runat="server" Visible="false" />
<asp:DropDownList ID="Campaign_Name" runat="server" AutoPostBack="true" OnSelectedIndexChanged="Campaign_Name_SelectedIndexChanged" />
<asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="Campaign_Name" InitialValue="--Select--" />
<cc1:ValidatorCalloutExtender ID="ValidatorCalloutExtender1" runat="server" TargetControlID="RequiredFieldValidator1" />
<asp:TextBox ID="Pacing" runat="server" />
<asp:RangeValidator ID="RangeValidator1" runat="server" ControlToValidate="Pacing" Type="Double" MinimumValue="0" MaximumValue="100" />
<cc1:ValidatorCalloutExtender ID="ValidatorCalloutExtender2" runat="server" TargetControlID="RangeValidator1" />
<asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="Pacing" />
<cc1:ValidatorCalloutExtender ID="ValidatorCalloutExtender3" runat="server" TargetControlID="RequiredFieldValidator2" />
<asp:Button ID="btnSubmit" runat="server" Text="Submit" OnClick="btnSubmit_Click" />
<asp:Label ID="lblmsg" runat="server" />
</asp:Content>

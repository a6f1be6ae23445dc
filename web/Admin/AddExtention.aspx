<%@ Page Language="C#" MasterPageFile="~/Administrator/MasterPage.master" Inherits="Admin_AddExtention" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
<asp:Label ID="lblCurrentPosition" runat="server" Visible="false" />
<asp:Label ID="lblRowId" runat="server" Visible="false" />
<asp:Label ID="lblMode" runat="server" Visible="false" />
<asp:Label ID="lblAddRight" runat="server" Visible="false" />
<asp:Label ID="lblEditRight" runat="server" Visible="false" />
<asp:Label ID="lblDelRight" runat="server" Visible="false" />
<asp:UpdatePanel ID="UpdatePanel2" runat="server"><ContentTemplate>
<asp:DropDownList ID="Process_Name" runat="server" AutoPostBack="true" OnSelectedIndexChanged="Process_Name_SelectedIndexChanged" />
<asp:DropDownList ID="sCampaign_Name" runat="server" />
</ContentTemplate></asp:UpdatePanel>
<asp:TextBox ID="txtExtFrom" runat="server" />
<asp:CompareValidator ID="CompareValidator5" runat="server" ControlToValidate="txtExtFrom" Operator="DataTypeCheck" Type="Integer" />
<asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="txtExtFrom" />
<asp:CompareValidator ID="CompareValidator3" runat="server" ControlToValidate="txtExtFrom" Operator="GreaterThan" ValueToCompare="0" Type="Integer" />
<asp:TextBox ID="txtExtTo" runat="server" />
<asp:CompareValidator ID="CompareValidator6" runat="server" ControlToValidate="txtExtTo" Operator="DataTypeCheck" Type="Integer" />
<asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="txtExtTo" />
<asp:CompareValidator ID="CompareValidator4" runat="server" ControlToValidate="txtExtTo" Operator="GreaterThan" ValueToCompare="0" Type="Integer" />
<cc1:ValidatorCalloutExtender ID="ValidatorCalloutExtender1" runat="server" TargetControlID="CompareValidator5" />
<cc1:ValidatorCalloutExtender ID="ValidatorCalloutExtender2" runat="server" TargetControlID="RequiredFieldValidator1" />
<cc1:ValidatorCalloutExtender ID="ValidatorCalloutExtender3" runat="server" TargetControlID="CompareValidator3" />
<cc1:ValidatorCalloutExtender ID="ValidatorCalloutExtender4" runat="server" TargetControlID="CompareValidator6" />
<cc1:ValidatorCalloutExtender ID="ValidatorCalloutExtender5" runat="server" TargetControlID="RequiredFieldValidator2" />
<cc1:ValidatorCalloutExtender ID="ValidatorCalloutExtender6" runat="server" TargetControlID="CompareValidator4" />
<asp:ImageButton ID="imgBtnSave" runat="server" OnClick="imgBtnSave_Click" />
<asp:ImageButton ID="imgBtnCancel" runat="server" OnClick="imgBtnCancel_Click" CausesValidation="false" />
</ContentTemplate></asp:UpdatePanel>
</asp:Content>

<%@ Page Language="C#" Inherits="Admin_ChurnDataMasterIdWise" MasterPageFile="~/Administrator/MasterPage.master" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
  <asp:DropDownList ID="ddlProcess" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlProcess_SelectedIndexChanged" />
  <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="ddlProcess" InitialValue="0" ErrorMessage="Process Required" Display="None" />
  <cc1:ValidatorCalloutExtender ID="RequiredFieldValidator1_ValidatorCalloutExtender" runat="server" TargetControlID="RequiredFieldValidator1" />
  <asp:DropDownList ID="ddlCampaign" runat="server" />
  <asp:TextBox ID="MasterIds" runat="server" TextMode="MultiLine" />
  <asp:Button ID="btnCallAgain" runat="server" Text="Call Again" OnClick="btnCallAgain_Click" />
  <asp:Label ID="lblCurrentPosition" runat="server" /><asp:Label ID="lblRowId" runat="server" /><asp:Label ID="lblMode" runat="server" />
  <asp:Label ID="lblAddRight" runat="server" /><asp:Label ID="lblEditRight" runat="server" /><asp:Label ID="lblDelRight" runat="server" />
</asp:Content>

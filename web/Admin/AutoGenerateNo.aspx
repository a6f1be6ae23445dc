<%@ Page Language="C#" Inherits="Admin_AutoGenerateNo" MasterPageFile="~/Administrator/MasterPage.master" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
  <asp:TextBox ID="MobileNo" runat="server" />
  <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="MobileNo" />
  <cc1:ValidatorCalloutExtender ID="RequiredFieldValidator1_ValidatorCalloutExtender" runat="server" TargetControlID="RequiredFieldValidator1" />
  <asp:Button ID="btnGenerateNo" runat="server" OnClick="btnGenerateNo_Click" />
  <asp:GridView ID="gvMobile" runat="server" />
</asp:Content>

<%@ Page Language="C#" Inherits="Evladex_sbicollection" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<html>
<head runat="server"><title></title></head>
<body>
<form id="form1" runat="server">
  <asp:ScriptManager ID="ScriptManager1" runat="server" />
  <asp:UpdatePanel ID="updpnl1" runat="server"><ContentTemplate>
    <asp:TextBox ID="fromdate" runat="server" />
    <cc1:CalendarExtender ID="CalendarExtender1" runat="server" TargetControlID="fromdate" Format="dd/MM/yyyy" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="fromdate" />
    <cc1:ValidatorCalloutExtender ID="ValidatorCalloutExtender1" runat="server" TargetControlID="RequiredFieldValidator1" />
    <asp:TextBox ID="todate" runat="server" />
    <cc1:CalendarExtender ID="CalendarExtender2" runat="server" TargetControlID="todate" Format="dd/MM/yyyy" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="todate" />
    <cc1:ValidatorCalloutExtender ID="ValidatorCalloutExtender2" runat="server" TargetControlID="RequiredFieldValidator2" />
    <asp:Button ID="ToExcel" runat="server" Text="Excel" OnClick="ToExcel_Click" />
    <asp:Button ID="btnUpload" runat="server" Text="Upload" OnClick="btnUpload_Click" />
    <asp:Label ID="lblMsg" runat="server" />
    <asp:Timer ID="Timer1" runat="server" Enabled="false" OnTick="Timer1_Tick" />
  </ContentTemplate></asp:UpdatePanel>
  <asp:UpdateProgress ID="UpdateProgress1" runat="server" AssociatedUpdatePanelID="updpnl1"><ProgressTemplate>...</ProgressTemplate></asp:UpdateProgress>
</form>
</body>
</html>

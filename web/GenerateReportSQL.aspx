<%@ Page Language="C#" Inherits="GenerateReportSQL" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<html>
<head runat="server"><title></title></head>
<body>
<form id="form1" runat="server">
  <asp:ScriptManager ID="ScriptManager1" runat="server" />
  <div id="ShowError" runat="server"><asp:Label ID="ErrorMessage" runat="server" /></div>
  <asp:DropDownList ID="ddlProcess_Name" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlProcess_Master_SelectedIndexChanged" />
  <asp:ListBox ID="lstReport_Name" runat="server" SelectionMode="Multiple" />
  <asp:Button ID="btnSubmit" runat="server" Text="Submit" OnClick="btnSubmit_Click" />
  <asp:Button ID="btnCancel" runat="server" Text="Cancel" OnClick="btnCancel_Click1" />
  <asp:Panel ID="Panel1" runat="server">
    <asp:TextBox ID="Admin_Password" runat="server" TextMode="Password" />
    <asp:Button ID="btnConfirmOk" runat="server" Text="OK" OnClick="btnConfirmOk_Click" />
    <asp:Button ID="btnConfirmCancel" runat="server" Text="Cancel" OnClick="btnCancel_Click" />
  </asp:Panel>
  <cc1:ModalPopupExtender ID="Modalpopupextender2" runat="server" TargetControlID="btnHidden" PopupControlID="Panel1" />
  <asp:Button ID="btnHidden" runat="server" />
</form>
</body>
</html>

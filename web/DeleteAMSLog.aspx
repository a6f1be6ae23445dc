<%@ Page Language="C#" Inherits="DeleteAMSLog" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<html>
<head runat="server"><title>Delete AMS Log</title></head>
<body>
<form id="form1" runat="server">
  <asp:ScriptManager ID="ScriptManager1" runat="server" />
  <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
    <asp:Label ID="lblAddRight" runat="server" Visible="False" />
    <asp:Label ID="lblEditRight" runat="server" Visible="False" />
    <asp:Label ID="lblDelRight" runat="server" Visible="False" />
    <asp:Label ID="lblCurrentPosition" runat="server" Visible="False" />
    <asp:Label ID="lblRowId" runat="server" Visible="False" />
    <asp:Label ID="lblMode" runat="server" Visible="False" />
    <asp:Label ID="Label1" runat="server" />
    <div id="ShowError" runat="server"><asp:Label ID="ErrorMessage" runat="server" /></div>
    <asp:Label ID="Label12" runat="server" Text="From" />
    <asp:TextBox ID="AMS_Log_From" runat="server" /><cc1:CalendarExtender ID="CalendarExtender1" runat="server" TargetControlID="AMS_Log_From" Format="dd/MM/yyyy" />
    <asp:Label ID="Label6" runat="server" Text="To" />
    <asp:TextBox ID="AMS_Log_To" runat="server" /><cc1:CalendarExtender ID="CalendarExtender2" runat="server" TargetControlID="AMS_Log_To" Format="dd/MM/yyyy" />
    <asp:ImageButton ID="btnDelete" runat="server" OnClick="btnDelete_Click" />
    <asp:ImageButton ID="BtnCancel1" runat="server" OnClick="BtnCancel_Click" />
    <div id="export" runat="server"></div>
    <asp:HiddenField ID="HiddenField1" runat="server" />
    <cc1:ModalPopupExtender ID="ModalPopupExtender1" runat="server" TargetControlID="HiddenField1" PopupControlID="UpdatePanel2" />
  </ContentTemplate></asp:UpdatePanel>
  <asp:UpdatePanel ID="UpdatePanel2" runat="server"><ContentTemplate>
    <asp:Button ID="ConfirmClose" runat="server" Text="X" OnClick="ConfirmClose_Click" />
    <asp:Image ID="ConfirmIcon" runat="server" />
    <asp:Label ID="ConfirmMessage" runat="server" />
    <asp:Button ID="ConfirmYes" runat="server" Text="Yes" OnClick="ConfirmYes_Click" />
    <asp:Button ID="ConfirmNo" runat="server" Text="No" OnClick="ConfirmNo_Click" />
  </ContentTemplate></asp:UpdatePanel>
</form>
</body>
</html>

<%@ Page Language="C#" Inherits="SearchPhoneNo" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="ajaxToolkit" %>
<html>
<head runat="server"><title></title></head>
<body>
<form id="form1" runat="server">
  <asp:ScriptManager ID="ScriptManager1" runat="server" />
  <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
    <asp:Label ID="Label12" runat="server" Text="Process" />
    <asp:DropDownList ID="ddlProcessName" runat="server" />
    <asp:CompareValidator ID="CompareValidator1" runat="server" ControlToValidate="ddlProcessName" Operator="NotEqual" ValueToCompare="--Select--" ErrorMessage="Select a process" Display="None" />
    <asp:TextBox ID="txtPhoneNo" runat="server" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="txtPhoneNo" ErrorMessage="Enter a phone no" Display="None" />
    <ajaxToolkit:ValidatorCalloutExtender ID="ValidatorCalloutExtender1" runat="server" TargetControlID="CompareValidator1" />
    <ajaxToolkit:ValidatorCalloutExtender ID="ValidatorCalloutExtender2" runat="server" TargetControlID="RequiredFieldValidator1" />
    <asp:ImageButton ID="imgBtnSearch" runat="server" OnClick="imgBtnSearch_Click" />
    <div id="ShowError" runat="server"><asp:Label ID="ErrorMessage" runat="server" /></div>
    <asp:Label ID="lblLog_Id" runat="server" />
    <asp:Label ID="lblMaster_Id" runat="server" />
    <asp:Panel ID="Panel2" runat="server"><asp:DataGrid ID="dgvMasterTable" runat="server" /></asp:Panel>
    <asp:Panel ID="Panel3" runat="server"><asp:DataGrid ID="dgvCampaignMaster" runat="server" /></asp:Panel>
    <asp:Panel ID="Panel4" runat="server"><asp:DataGrid ID="dgvLogMaster" runat="server" /></asp:Panel>
    <asp:Label ID="lblCurrentPosition" runat="server" Text="0" Visible="False" />
    <asp:Label ID="lblRowId" runat="server" Text="0" Visible="False" />
    <asp:Label ID="lblMode" runat="server" Visible="False" />
    <asp:Label ID="lblAddRight" runat="server" Visible="False" />
    <asp:Label ID="lblEditRight" runat="server" Visible="False" />
    <asp:Label ID="lblDelRight" runat="server" Visible="False" />
  </ContentTemplate></asp:UpdatePanel>
</form>
</body>
</html>

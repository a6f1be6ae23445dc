<%@ Page Language="C#" Inherits="melvariosSettings" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<html><head runat="server"><title>Settings</title></head><body><form id="form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<asp:Label ID="Label5" runat="server" /><asp:Label ID="Label4" runat="server" />
<asp:Label ID="lblProject" runat="server" /><asp:TextBox ID="Broker_Records" runat="server" />
<asp:Label ID="Label2" runat="server" /><asp:TextBox ID="Broker_Table_Name" runat="server" />
<asp:Label ID="lblProject0" runat="server" /><asp:TextBox ID="Developer_Records" runat="server" />
<asp:Label ID="lblProject1" runat="server" /><asp:TextBox ID="Developer_Table_Name" runat="server" />
<asp:TextBox ID="Max_Developer_Records" runat="server" />
<asp:TextBox ID="Locality_Table_Name" runat="server" />
<asp:TextBox ID="Montly_Target_Per" runat="server" />
<asp:TextBox ID="Process_Table_Name" runat="server" />
<asp:TextBox ID="Leads_Per_Day" runat="server" />
<asp:TextBox ID="Budget_Per" runat="server" />
<asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="Broker_Records" />
<cc1:ValidatorCalloutExtender ID="RequiredFieldValidator1_ValidatorCalloutExtender" runat="server" TargetControlID="RequiredFieldValidator1" />
<asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="Broker_Table_Name" />
<cc1:ValidatorCalloutExtender ID="RequiredFieldValidator2_ValidatorCalloutExtender" runat="server" TargetControlID="RequiredFieldValidator2" />
<asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="Developer_Records" />
<cc1:ValidatorCalloutExtender ID="RequiredFieldValidator3_ValidatorCalloutExtender" runat="server" TargetControlID="RequiredFieldValidator3" />
<asp:RequiredFieldValidator ID="RequiredFieldValidator4" runat="server" ControlToValidate="Developer_Table_Name" />
<cc1:ValidatorCalloutExtender ID="RequiredFieldValidator4_ValidatorCalloutExtender" runat="server" TargetControlID="RequiredFieldValidator4" />
<asp:Button ID="btnSubmit" runat="server" Text="Submit" OnClick="btnSubmit_Click" />
<asp:Label ID="lblMessage" runat="server" />
</form></body></html>
